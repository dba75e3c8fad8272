// Test harness: one app start on the engine stand-in, with the scene the example builds; frames are
// stepped without waiting. The scripts keep static state, so each start puts their statics back to
// what a new process has.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game
{
    public const float Dt = 1f / 30f;
    static Dictionary<FieldInfo, object> statics;
    public readonly List<string> Output = new List<string>();
    public readonly UI_ManagerSnake Ui;

    public Game(string prefs = null, bool offline = false, string facebookUser = "", string location = "", string device = null, string server = null)
    {
        StandIn.Settings.PrefsFolder = prefs ?? NewFolder();
        StandIn.Settings.Offline = offline;
        StandIn.Settings.FacebookUser = facebookUser;
        StandIn.Settings.Location = location;
        StandIn.Settings.DeviceId = device ?? "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        StandIn.Settings.Server = server ?? Servers.Main;
        Engine.Reset();
        RestoreStatics();
        Engine.Output = Output.Add;
        Ui = Scene.Build();
        Wait(0.5f);
    }

    public static string NewFolder()
    {
        return Directory.CreateTempSubdirectory("snake-test-").FullName;
    }

    static void RestoreStatics()
    {
        Type[] types = typeof(UI_ManagerSnake).Assembly.GetTypes();
        IEnumerable<FieldInfo> fields = types.Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (statics == null)
        {
            statics = fields.ToDictionary(f => f, f => f.GetValue(null));
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
    }

    /// <summary>A command as the player types it; wait and tap let time pass.</summary>
    public void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            string[] p = line.Split(' ');
            if (p[0] == "wait") { Wait(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture)); continue; }
            Commands.Execute(line);
            Engine.Step(Dt);
        }
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt);
    }

    /// <summary>Steps frames until the condition holds; false after the given game seconds.</summary>
    public bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Dt)
        {
            if (condition()) return true;
            Engine.Step(Dt);
        }
        return condition();
    }

    /// <summary>Steps frames in real time while the network answers, until the condition holds.</summary>
    public bool Network(Func<bool> condition, float seconds = 10)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            if (condition()) return true;
            Engine.Step(Dt);
            System.Threading.Thread.Sleep(5);
        }
        return condition();
    }

    public string Show() { return Commands.Show(); }

    public static GameObject Obj(string name)
    {
        return Engine.AllObjects().First(o => o.name == name);
    }

    public static bool Active(string name) { return Obj(name).activeInHierarchy; }

    public static T Text<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }

    public static string TextOf(string name) { return Obj(name).GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>A new guest's main screen, with the welcome gold on screen and in MyPref.</summary>
    public static bool ShowsTheWelcomeGold() { return Active("MainScreen") && TextOf("coinsText") == "1000" && MyPref.getCoins() == 1000; }

    public static T Get<T>() where T : Component
    {
        return Engine.AllObjects().Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    public void NoErrors()
    {
        Assert.True(Engine.ErrorCount == 0, string.Join("\n", Engine.Errors));
    }
}

/// <summary>The stand-in servers, started in-process once per run.</summary>
public static class Servers
{
    static string main, newer, france;
    static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient(new System.Net.Http.SocketsHttpHandler { UseProxy = false });

    public static string Main { get { return main ?? (main = Start("1.0")); } }
    public static string Newer { get { return newer ?? (newer = Start("9.9")); } }
    public static string France { get { return france ?? (france = Start("1.0", 3, "France")); } }

    /// <summary>A player's info as the server sends it, as JSON text.</summary>
    public static string Info(string server, string id)
    {
        System.Net.Http.FormUrlEncodedContent form = new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string> { { "player_id", id } });
        return http.PostAsync(server + "/snakeladder/v1/public/player/info", form).Result.Content.ReadAsStringAsync().Result;
    }

    public static string Start(string version, double matchSeconds = 3, string country = "India")
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        StandInServer.ServerHost.Start(port, version, country, matchSeconds);
        return "http://127.0.0.1:" + port;
    }
}
