/*
 * Game server stand-in: the console program. Listens on 127.0.0.1, port 6690 unless
 * "--port N" says otherwise, with its web service on port 6691 unless "--web-port N" says otherwise,
 * until it is stopped; "--round SECONDS" sets the time of a match's
 * round. Reads the operator's commands (ServerConsole) from its standard input.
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
            int webPort = 6691;
            float round = 0f;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                {
                    i++;
                }
                else if (args[i] == "--web-port" && i + 1 < args.Length && int.TryParse(args[i + 1], out webPort))
                {
                    i++;
                }
                else if (args[i] == "--round" && i + 1 < args.Length && float.TryParse(args[i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out round))
                {
                    i++;
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N] [--web-port N] [--round SECONDS]");
                    return 2;
                }
            }
            Server server = new Server(port, webPort);
            if (round > 0f)
            {
                server.world.roundSeconds = round;
            }
            server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port + ", its web service on port " + server.web.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                ServerConsole.Run(server, line, Console.Out);
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
