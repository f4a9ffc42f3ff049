extern alias GameServerStub;
using System.Collections.Generic;
using GameServerStub::GameServer;

/// <summary>
/// The game server stand-in (stubs/GameServer), run in the test process on the port of
/// NetWorkManager's local address; started once and shared by the tests that talk to it.
/// </summary>
public static class LocalGameServer
{
    public const int Port = 6690;

    private static Server s_server;
    private static readonly List<string> s_log = new List<string>();

    public static void EnsureStarted()
    {
        lock (s_log)
        {
            if (s_server == null)
            {
                Server server = new Server(Port);
                server.log = line => { lock (s_log) { s_log.Add(line); } };
                server.Start();
                s_server = server;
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
