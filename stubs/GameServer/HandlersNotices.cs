/*
 * Game server stand-in: what the server tells players unasked. A notice for the marquee and an
 * error code go to every player online; a login queue holds new logins while players are ahead of
 * them; in a maintenance the server takes no connection and the clients read its notice (WebService). The operator gives them as commands on the server's standard input (ServerConsole), the
 * tests through these methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Snake.BasicTypes;
using Snake.GameData;
using Snake.Login;

namespace GameServer
{
    public partial class World
    {
        // ErrorCode_STC code that tells a client its login waits in the queue.
        public const ushort kErrorQueue = 15;
        // Seconds a notice stays on the marquee.
        public const byte kNoticeSeconds = 10;

        private uint m_loginQueue;
        /// <summary>
        /// The notice of the operator's maintenance (Server.Maintain), which the web service gives the
        /// clients; empty: none.
        /// </summary>
        public string maintainNotice = "";
        /// <summary>
        /// The logins held in the queue, by session, with what goes on with each.
        /// </summary>
        private readonly List<KeyValuePair<Session, Action>> m_waitingLogins = new List<KeyValuePair<Session, Action>>();

        /// <summary>
        /// Sends the notice to the marquee of every player online.
        /// </summary>
        public void PushNotice(string text)
        {
            lock (this)
            {
                foreach (Player player in playersByUserId.Values)
                {
                    player.session.Send(new ScrollNotice_STC { content = text, staySecond = kNoticeSeconds });
                }
            }
        }

        /// <summary>
        /// Sends the error code to every player online: the client shows its tip or dialog.
        /// </summary>
        public void PushError(ushort code)
        {
            lock (this)
            {
                foreach (Player player in playersByUserId.Values)
                {
                    player.session.Send(new ErrorCode_STC { code = code });
                }
            }
        }

        /// <summary>
        /// Sets how many players are ahead in the login queue and tells the waiting clients; at 0 the
        /// waiting logins go through.
        /// </summary>
        public void SetLoginQueue(uint ahead)
        {
            lock (this)
            {
                m_loginQueue = ahead;
                if (ahead > 0)
                {
                    foreach (KeyValuePair<Session, Action> login in m_waitingLogins)
                    {
                        login.Key.Send(new UpdateWaitPlayerCount_STC { waitPlayerCount = ahead });
                    }
                    return;
                }
                List<KeyValuePair<Session, Action>> logins = new List<KeyValuePair<Session, Action>>(m_waitingLogins);
                m_waitingLogins.Clear();
                foreach (KeyValuePair<Session, Action> login in logins)
                {
                    login.Value();
                }
            }
        }

        /// <summary>
        /// While players are ahead in the queue, keeps the login to go on when the queue is empty and
        /// tells the client that it waits, and behind how many; true when it was held.
        /// </summary>
        public bool HoldLogin(Session session, Action login)
        {
            if (m_loginQueue == 0)
            {
                return false;
            }
            // a login asked again replaces the one that waits
            LeaveLoginQueue(session);
            m_waitingLogins.Add(new KeyValuePair<Session, Action>(session, login));
            session.Send(new ErrorCode_STC { code = kErrorQueue });
            session.Send(new UpdateWaitPlayerCount_STC { waitPlayerCount = m_loginQueue });
            return true;
        }

        /// <summary>
        /// A connection that closes leaves the queue.
        /// </summary>
        private void LeaveLoginQueue(Session session)
        {
            m_waitingLogins.RemoveAll(login => login.Key == session);
        }
    }

    /// <summary>
    /// The operator's commands, one a line on the server's standard input:
    /// notice TEXT | error CODE | queue N | drop.
    /// </summary>
    public static class ServerConsole
    {
        public const string Help = "commands: notice TEXT | error CODE | queue N | drop | maintain [TEXT]";

        public static void Run(Server server, string line, TextWriter output)
        {
            World world = server.world;
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string arg = words.Length > 1 ? words[1].Trim() : "";
            ushort code;
            uint ahead;
            if (words[0] == "notice" && arg.Length > 0)
            {
                world.PushNotice(arg);
            }
            else if (words[0] == "error" && ushort.TryParse(arg, NumberStyles.None, CultureInfo.InvariantCulture, out code))
            {
                world.PushError(code);
            }
            else if (words[0] == "queue" && uint.TryParse(arg, NumberStyles.None, CultureInfo.InvariantCulture, out ahead))
            {
                world.SetLoginQueue(ahead);
            }
            else if (words[0] == "drop")
            {
                world.DropConnections();
            }
            else if (words[0] == "maintain")
            {
                server.Maintain(arg);
            }
            else
            {
                output.WriteLine(Help);
                return;
            }
            output.WriteLine("ok");
        }
    }
}
