// The example that plays the engine's part: it starts the game's scenes, runs frames at 30 a second
// and carries out the player's typed commands (Commands.Help) between frames. Log lines go to the
// standard output.
//   Host [SAVE-FOLDER] [--port N] [--web-port M] [--shared DIR]   (the save folder, Application.persistentDataPath,
//        defaults to ./save; N is the port of the local server entry, 6690 by default; M that of the server's web
//        service, where the game's web addresses go, 6691 by default; DIR the folder that the programs of this
//        machine share, EngineHost.SharedDataPath)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string save = "save";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port" && i + 1 < args.Length)
            {
                GameScenes.LocalPort = uint.Parse(args[++i]);
            }
            else if (args[i] == "--web-port" && i + 1 < args.Length)
            {
                GameScenes.WebPort = int.Parse(args[++i]);
            }
            else if (args[i] == "--shared" && i + 1 < args.Length)
            {
                EngineHost.SharedDataPath = Path.GetFullPath(args[++i]);
            }
            else
            {
                save = args[i];
            }
        }

        // Lines are read on a thread of their own and carried out on the main thread between frames.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add("quit");
        });
        reader.IsBackground = true;

        Console.WriteLine(Commands.Help);
        GameScenes.Start(Path.GetFullPath(save));
        reader.Start();

        const float step = 1f / 30f;
        Stopwatch clock = Stopwatch.StartNew();
        double next = 0;
        while (!EngineHost.QuitRequested)
        {
            string line;
            while (lines.TryTake(out line))
            {
                if (!Commands.Run(line, Console.Out))
                {
                    return 0;
                }
                next = clock.Elapsed.TotalSeconds;
            }
            EngineHost.Tick(step);
            next += step;
            int wait = (int)((next - clock.Elapsed.TotalSeconds) * 1000);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        return 0;
    }
}
