/*
 * Stand-in for the game server: accepts the clients of the native SkyNet library (stubs/SkyNet) on
 * 127.0.0.1 and hands each request to the handler registered for its message class.
 *
 * Frame, little-endian: u32 length | u32 uniqueClassId | u64 route | payload; length counts the
 * payload only. route is the server type of a server message, the group id of a group message.
 * The first frame to a new connection is the session frame: uniqueClassId 0, route = session id,
 * payload = u32 server id.
 *
 * Beside it, the web service (WebService) answers the game's web addresses on a port of its own.
 *
 * Handlers are the methods of Handlers that take (Session, a message class): adding one is adding
 * such a method. They run one at a time, under the lock of the World.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using SkyNet;

namespace GameServer
{
    public class Server : IDisposable
    {
        public const uint kServerId = 1;

        private delegate void Handler(Session session, BinaryReader reader, ulong route);

        private TcpListener m_listener;
        private readonly Dictionary<uint, Handler> m_handlers = new Dictionary<uint, Handler>();
        private readonly Dictionary<uint, string> m_messageNames = new Dictionary<uint, string>();
        private readonly List<Session> m_sessions = new List<Session>();
        private Thread m_acceptThread;
        private ulong m_nextSessionId = 100001;
        private volatile bool m_stopped;
        private readonly int m_webPort;

        public readonly World world = new World();
        public Action<string> log = Console.WriteLine;
        public readonly WebService web;

        /// <summary>
        /// A server on the port, with its web service on webPort (0: a free port for either).
        /// </summary>
        public Server(int port, int webPort = 0)
        {
            m_webPort = webPort;
            web = new WebService(world);
            m_listener = new TcpListener(IPAddress.Loopback, port);
            foreach (Type t in typeof(Message).Assembly.GetTypes())
            {
                if (t.IsSubclassOf(typeof(Message)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    m_messageNames[((Message)Activator.CreateInstance(t)).messageId] = t.FullName;
                }
            }
            Handlers handlers = new Handlers(this);
            foreach (MethodInfo method in typeof(Handlers).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] p = method.GetParameters();
                if (p.Length == 2 && p[0].ParameterType == typeof(Session) && p[1].ParameterType.IsSubclassOf(typeof(Message)))
                {
                    Register(handlers, method, p[1].ParameterType);
                }
            }
        }

        /// <summary>
        /// The port it listens on, known once Start has run (port 0 picks a free one).
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            web.Start(m_webPort);
            Listen();
        }

        private void Listen()
        {
            m_listener.Start();
            m_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" };
            m_acceptThread.Start();
        }

        /// <summary>
        /// The operator's maintenance: with a notice the players are dropped and no connection is taken
        /// until it ends (no notice); meanwhile the web service gives the notice to the clients.
        /// </summary>
        public void Maintain(string notice)
        {
            bool was;
            lock (world)
            {
                was = world.maintainNotice.Length > 0;
                world.maintainNotice = notice;
            }
            if (notice.Length > 0 && !was)
            {
                // a listener on the same port takes the connections after the maintenance
                TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
                m_listener.Stop();
                m_listener = listener;
                world.DropConnections();
            }
            else if (notice.Length == 0 && was)
            {
                Listen();
            }
        }

        public void Dispose()
        {
            m_stopped = true;
            m_listener.Stop();
            web.Stop();
            List<Session> sessions;
            lock (m_sessions)
            {
                sessions = new List<Session>(m_sessions);
            }
            foreach (Session s in sessions)
            {
                s.Close();
            }
        }

        public string NameOf(uint uniqueClassId)
        {
            string name;
            return m_messageNames.TryGetValue(uniqueClassId, out name) ? name : uniqueClassId.ToString();
        }

        private void Register(Handlers handlers, MethodInfo method, Type messageType)
        {
            uint uniqueClassId = ((Message)Activator.CreateInstance(messageType)).messageId;
            m_handlers.Add(uniqueClassId, (session, reader, route) =>
            {
                Message msg = (Message)Activator.CreateInstance(messageType);
                msg.deserialize(reader);
                session.route = route;
                try
                {
                    method.Invoke(handlers, new object[] { session, msg });
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            });
        }

        private void AcceptLoop()
        {
            while (!m_stopped)
            {
                TcpClient tcp;
                try
                {
                    tcp = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session;
                lock (m_sessions)
                {
                    session = new Session(this, tcp, m_nextSessionId++);
                    m_sessions.Add(session);
                }
                log("session " + session.sessionId + " connected");
                session.Start();
            }
        }

        internal void Dispatch(Session session, uint uniqueClassId, ulong route, byte[] payload)
        {
            lock (world)
            {
                Handler handler;
                if (!m_handlers.TryGetValue(uniqueClassId, out handler))
                {
                    log("session " + session.sessionId + ": no handler for " + NameOf(uniqueClassId) + " (route " + route + ", " + payload.Length + " bytes)");
                    return;
                }
                try
                {
                    handler(session, new BinaryReader(new MemoryStream(payload)), route);
                    world.TellStates();
                }
                catch (Exception e)
                {
                    log("session " + session.sessionId + ": " + NameOf(uniqueClassId) + " failed: " + e);
                }
            }
        }

        internal void Closed(Session session)
        {
            lock (m_sessions)
            {
                m_sessions.Remove(session);
            }
            lock (world)
            {
                world.Disconnected(session);
            }
            log("session " + session.sessionId + " closed");
        }
    }
}
