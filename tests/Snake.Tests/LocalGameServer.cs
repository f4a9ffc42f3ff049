extern alias GameServerStub;
using System.Collections.Generic;
using GameServerStub::GameServer;

/// <summary>
/// The game server stand-in (stubs/GameServer), run in the test process on a free port of
/// 127.0.0.1; started once and shared by the tests that talk to it.
/// </summary>
public static class LocalGameServer
{
    private static Server s_server;
    private static readonly List<string> s_log = new List<string>();

    /// <summary>
    /// Starts the server if it isn't running and gives its port, for NetWorkManager.localPort.
    /// </summary>
    public static uint Port
    {
        get
        {
            lock (s_log)
            {
                if (s_server == null)
                {
                    Server server = new Server(0);
                    server.log = line => { lock (s_log) { s_log.Add(line); } };
                    StartTests.Start(server);
                    s_server = server;
                }
                return (uint)s_server.Port;
            }
        }
    }

    /// <summary>
    /// What the server has logged so far.
    /// </summary>
    public static string[] Log
    {
        get { lock (s_log) { return s_log.ToArray(); } }
    }
}
