/*
 * Stand-ins for the Java classes of the Android platform and of the MSDK Java library that the game
 * reaches through AndroidJavaObject / AndroidJavaClass: android.content.Intent, java.io.File,
 * android.net.Uri, com.tencent.msdk.tools.Logger. Members carry their Java names.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace android.content
{
    public class Intent
    {
        public const string ACTION_SEND = "android.intent.action.SEND";
        public const string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
        public const string EXTRA_TITLE = "android.intent.extra.TITLE";
        public const string EXTRA_TEXT = "android.intent.extra.TEXT";
        public const string EXTRA_STREAM = "android.intent.extra.STREAM";

        public string action;
        public string type;
        public Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent setAction(string action)
        {
            this.action = action;
            return this;
        }

        public Intent setType(string type)
        {
            this.type = type;
            return this;
        }

        public Intent putExtra(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        public override string ToString()
        {
            // Lists the action, the type and each extra's value, unlike Android's Intent.toString,
            // which gives a braced summary that only notes that extras exist.
            StringBuilder sb = new StringBuilder("Intent " + action + " " + type);
            foreach (KeyValuePair<string, object> extra in extras)
            {
                sb.Append(" " + extra.Key + "=" + extra.Value);
            }
            return sb.ToString();
        }
    }
}

namespace java.io
{
    public class File
    {
        private string m_path;

        public File(string path)
        {
            m_path = path;
        }

        public bool exists()
        {
            return System.IO.File.Exists(m_path) || System.IO.Directory.Exists(m_path);
        }

        public override string ToString()
        {
            return m_path;
        }
    }
}

namespace android.net
{
    public class Uri
    {
        private string m_uri;

        private Uri(string uri)
        {
            m_uri = uri;
        }

        public static Uri fromFile(java.io.File file)
        {
            return new Uri("file://" + file.ToString());
        }

        public override string ToString()
        {
            return m_uri;
        }
    }
}

namespace com.tencent.msdk.tools
{
    public class Logger
    {
        public static void d(string tag, string msg)
        {
            Debug.Log("[" + tag + "] " + msg);
        }
    }
}
