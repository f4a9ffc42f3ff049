/*
 * Game server stand-in: the console program. Listens on 127.0.0.1, port 6690 unless
 * "--port N" says otherwise, until it is stopped.
 */
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 6690;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N]");
                    return 2;
                }
            }
            Server server = new Server(port);
            server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
