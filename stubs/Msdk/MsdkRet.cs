/*
 * Stand-in for the result classes of the Tencent MSDK platform SDK (its Unity plug-in): the values
 * that WGPlatform's callbacks carry. Public fields, so LitJson writes and reads them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Msdk
{
    /// <summary>
    /// The part every callback result shares: flag (0 is success), its text and the platform.
    /// </summary>
    public class CallbackRet
    {
        public int flag = (int)eFlag.eFlag_Error;
        public string desc = String.Empty;
        public int platform = (int)ePlatform.ePlatform_None;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("flag:" + flag);
            sb.AppendLine("desc:" + desc);
            sb.AppendLine("platform:" + platform);
            return sb.ToString();
        }
    }

    /// <summary>
    /// One token of a login: its kind (eTokenType) and value.
    /// </summary>
    public class TokenRet
    {
        public int type;
        public string value = String.Empty;
    }

    /// <summary>
    /// A login: who signed in on which platform, with the tokens of that login.
    /// </summary>
    public class LoginRet : CallbackRet
    {
        public string open_id = String.Empty;
        public List<TokenRet> token = new List<TokenRet>();

        /// <summary>
        /// The access token of the login's platform, empty when the login holds none.
        /// </summary>
        public string GetAccessToken()
        {
            int type = platform == (int)ePlatform.ePlatform_QQ ? (int)eTokenType.eToken_QQ_Access
                : platform == (int)ePlatform.ePlatform_Weixin ? (int)eTokenType.eToken_WX_Access
                : (int)eTokenType.eToken_Guest_Access;
            foreach (TokenRet tr in token)
            {
                if (tr.type == type)
                {
                    return tr.value;
                }
            }
            return String.Empty;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString());
            sb.AppendLine("open_id:" + open_id);
            sb.AppendLine("access_token:" + GetAccessToken());
            return sb.ToString();
        }
    }

    /// <summary>
    /// The game brought up by the QQ or WeChat app.
    /// </summary>
    public class WakeupRet : CallbackRet
    {
        public string open_id = String.Empty;
    }

    public class ShareRet : CallbackRet
    {
    }

    public class ADRet : CallbackRet
    {
    }

    /// <summary>
    /// A person of a relation query: the signed-in player or a friend.
    /// </summary>
    public class PersonInfo
    {
        public string nickName = String.Empty;
        public string openId = String.Empty;
        public string gender = String.Empty;
        public string pictureMiddle = String.Empty;

        public string _pictureMiddle
        {
            get { return pictureMiddle; }
            set { pictureMiddle = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("nickName:" + nickName);
            sb.AppendLine("openId:" + openId);
            sb.AppendLine("gender:" + gender);
            sb.AppendLine("pictureMiddle:" + pictureMiddle);
            return sb.ToString();
        }
    }

    /// <summary>
    /// One notice of a notice list; nothing reads its fields.
    /// </summary>
    public class NoticeInfo
    {
    }

    public class KVPair
    {
        public string key = String.Empty;
        public string value = String.Empty;

        public override string ToString()
        {
            return key + ":" + value;
        }
    }

    public class QQGroupInfo
    {
        public string groupName = String.Empty;
        public string groupOpenid = String.Empty;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("groupName:" + groupName);
            sb.AppendLine("groupOpenid:" + groupOpenid);
            return sb.ToString();
        }
    }
}
