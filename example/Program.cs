// The start: does Unity's part for the game. It builds the scene, runs frames in real time (60 a
// second) and reads the player's commands from standard input, one a line (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using StandIn;

public static class Program
{
    public static int Main()
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Scene.Build();
        Engine.Step(0);
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, resumeAt = 0;
        bool frameOwed = false;
        while (!Engine.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            if (now >= resumeAt && !frameOwed)
            {
                string line;
                if (lines.IsCompleted) break;
                while (now >= resumeAt && !frameOwed && lines.TryTake(out line))
                {
                    string[] p = line.Trim().Split(' ');
                    if (p[0] == "quit") { Engine.QuitRequested = true; break; }
                    if (p[0] == "wait")
                    {
                        double s;
                        if (p.Length > 1 && double.TryParse(p[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) resumeAt = now + s;
                        else Engine.Print("? wait seconds");
                        continue;
                    }
                    // One command a frame, as a player's taps come.
                    Commands.Execute(line);
                    frameOwed = true;
                }
            }
            Engine.Step((float)(now - last));
            frameOwed = false;
            last = now;
            Thread.Sleep(Math.Max(0, (int)((last + 1.0 / 60 - clock.Elapsed.TotalSeconds) * 1000)));
        }
        return Engine.ErrorCount == 0 ? 0 : 1;
    }
}
