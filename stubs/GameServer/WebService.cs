/*
 * Game server stand-in: the operator's web services that the game reaches by web address, on a
 * port of 127.0.0.1 that the server is given (the client is pointed at it by a setting). Each is
 * told by the address's path:
 *   querySwitch?version_mix=V          the activity switches: each switch of Switches.txt, on for V
 *   qd/get_link.php                    the long-link service (HandlersShare)
 *   /  (a POST)                        the short-link service (HandlersShare); s/N leads to link N
 *   .../before_login_notice.json       the maintenance notice the operator set (maintain TEXT), if any
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

namespace GameServer
{
    public partial class WebService
    {
        private readonly World m_world;
        private readonly HttpListener m_listener = new HttpListener();
        private readonly List<string> m_shortLinks = new List<string>();
        private readonly string[] m_switches;
        private string m_address;

        public WebService(World world)
        {
            m_world = world;
            List<string> switches = new List<string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Switches.txt")))
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0 && !words[0].StartsWith("#"))
                {
                    switches.Add(words[0]);
                }
            }
            m_switches = switches.ToArray();
        }

        /// <summary>
        /// The port it listens on, known once Start has run.
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// Listens on the port, or on a free one for 0.
        /// </summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            m_address = "http://127.0.0.1:" + port + "/";
            m_listener.Prefixes.Add(m_address);
            m_listener.Start();
            m_listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            m_listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = m_listener.EndGetContext(result);
                m_listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            string answer = null;
            if (path.EndsWith("/querySwitch"))
            {
                answer = Switches(context.Request.QueryString["version_mix"] ?? "");
            }
            else if (path.EndsWith("/get_link.php"))
            {
                answer = LongLink(form);
            }
            else if (path.EndsWith("/before_login_notice.json"))
            {
                answer = MaintainNotice();
            }
            else if (path == "/" && context.Request.HttpMethod == "POST")
            {
                answer = ShortLink(form);
            }
            else if (path.StartsWith("/s/"))
            {
                int n;
                lock (m_shortLinks)
                {
                    if (int.TryParse(path.Substring(3), out n) && n >= 1 && n <= m_shortLinks.Count)
                    {
                        context.Response.Redirect(m_shortLinks[n - 1]);
                        context.Response.Close();
                        return;
                    }
                }
            }
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Each switch on, for the version that asks.
        /// </summary>
        private string Switches(string version)
        {
            StringBuilder sb = new StringBuilder("[");
            foreach (string position in m_switches)
            {
                sb.Append(sb.Length > 1 ? "," : "").Append("{\"event_position\":\"").Append(position)
                    .Append("\",\"event_ext\":\"true\",\"version_mix\":\"").Append(HttpUtility.JavaScriptStringEncode(version)).Append("\"}");
            }
            return sb.Append("]").ToString();
        }

        /// <summary>
        /// The notice list: the operator's maintenance notice, or none.
        /// </summary>
        private string MaintainNotice()
        {
            lock (m_world)
            {
                if (string.IsNullOrEmpty(m_world.maintainNotice))
                {
                    return "[]";
                }
                return "[{\"id\":1,\"Content\":\"" + HttpUtility.JavaScriptStringEncode(m_world.maintainNotice) + "\"}]";
            }
        }
    }
}
