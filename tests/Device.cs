// A second device for online tests: the example (Example.dll, copied next to the test assembly) run as its own
// process with its own prefs folder and device id. Commands go to its standard input; its output is collected
// line by line on a background reader. The scripts keep static state, so two devices cannot share a process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

public sealed class Device : IDisposable
{
    readonly Process process;
    readonly List<string> lines = new List<string>();
    int marks;

    public Device(string server, params string[] env)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        info.Environment["SNAKE_SERVER"] = server;
        info.Environment["SNAKE_PREFS"] = Game.NewFolder();
        info.Environment["SNAKE_DEVICE_ID"] = "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        foreach (string e in env) info.Environment[e.Substring(0, e.IndexOf('='))] = e.Substring(e.IndexOf('=') + 1);
        process = Process.Start(info);
        process.OutputDataReceived += (s, a) => { if (a.Data != null) lock (lines) lines.Add(a.Data); };
        process.ErrorDataReceived += (s, a) => { if (a.Data != null) lock (lines) lines.Add("stderr: " + a.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>Commands as the player types them, one a frame on the device.</summary>
    public void Do(params string[] commands)
    {
        foreach (string c in commands) process.StandardInput.WriteLine(c);
        process.StandardInput.Flush();
    }

    /// <summary>What the device shows now (the lines of a `show`, and whatever it printed meanwhile).</summary>
    public string[] Show()
    {
        string mark = "mark" + (++marks);
        int from;
        lock (lines) from = lines.Count;
        Do("show", mark);
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 10 && !process.HasExited)
        {
            lock (lines)
            {
                int end = lines.FindIndex(from, l => l.EndsWith("unknown command " + mark));
                if (end >= 0) return lines.GetRange(from, end - from).ToArray();
            }
            Thread.Sleep(5);
        }
        throw new TimeoutException("the device did not answer show:\n" + Log);
    }

    /// <summary>True when a line of what the device shows now contains the text.</summary>
    public bool Shows(string text) { return Show().Any(l => l.Contains(text)); }

    /// <summary>The rest of the line that starts with the prefix in what the device shows now; null when none.</summary>
    public string Value(string prefix)
    {
        string line = Show().FirstOrDefault(l => l.StartsWith(prefix));
        return line == null ? null : line.Substring(prefix.Length);
    }

    public string Log { get { lock (lines) return string.Join("\n", lines); } }

    public string[] Errors { get { lock (lines) return lines.Where(l => l.StartsWith("ERROR") || l.StartsWith("stderr")).ToArray(); } }

    public void Dispose()
    {
        try { process.Kill(true); process.WaitForExit(2000); } catch (InvalidOperationException) { }
        process.Dispose();
    }
}
