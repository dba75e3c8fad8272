// Stand-in host: the settings every stand-in reads, and the frame loop that plays Unity's part
// (callbacks posted from other threads, the objects' Awake/Start/Update, coroutines, input for one
// frame, errors caught and counted). The scripts never see this class; the example and the tests do.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StandIn
{
    /// <summary>The environment variables the README names, read once and settable by tests.</summary>
    public static class Settings
    {
        static string Env(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        /// <summary>SNAKE_SERVER: where every web request and GameSparks go.</summary>
        public static string Server = Env("SNAKE_SERVER", "http://127.0.0.1:5080").TrimEnd('/');
        /// <summary>SNAKE_PREFS: the folder that holds this player's PlayerPrefs.</summary>
        public static string PrefsFolder = Env("SNAKE_PREFS", Path.Combine(Path.GetTempPath(), "snake-prefs"));
        /// <summary>SNAKE_DEVICE_ID: SystemInfo.deviceUniqueIdentifier.</summary>
        public static string DeviceId = Env("SNAKE_DEVICE_ID", "device-1");
        /// <summary>SNAKE_OFFLINE=1: Application.internetReachability is NotReachable.</summary>
        public static bool Offline = Env("SNAKE_OFFLINE", "0") == "1";
        /// <summary>SNAKE_FB_USER: the Facebook user ("First Last"); empty means the login is cancelled.</summary>
        public static string FacebookUser = Env("SNAKE_FB_USER", string.Empty);
        /// <summary>SNAKE_LOCATION: "latitude,longitude"; empty means location is off.</summary>
        public static string Location = Env("SNAKE_LOCATION", string.Empty);
        /// <summary>SNAKE_SEED: seed of UnityEngine.Random; empty means a new seed each start.</summary>
        public static string Seed = Env("SNAKE_SEED", string.Empty);
        /// <summary>SNAKE_LOG=1: print Debug.Log lines too.</summary>
        public static bool Log = Env("SNAKE_LOG", "0") == "1";

        /// <summary>Points a script's URL at the stand-in server, keeping path and query.</summary>
        public static string Route(string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
            return Server + u.PathAndQuery;
        }
    }

    /// <summary>The frame loop and what the device prints.</summary>
    public static class Engine
    {
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<UnityEngine.Object> toDestroy = new List<UnityEngine.Object>();

        /// <summary>While the scene is being built, Awake waits for EndLoad, as in a scene load.</summary>
        public static bool Loading;
        public static int ErrorCount;
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Where the device's output goes (sounds, vibration, opened links, errors).</summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        /// <summary>Run when the engine is reset, so each stand-in can forget its static state.</summary>
        public static event Action OnReset;

        /// <summary>Runs an action on the frame loop at the start of the next frame (thread-safe).</summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static void Print(string line)
        {
            Output(line);
        }

        public static void Error(string message)
        {
            ErrorCount++;
            Errors.Add(message);
            Output("ERROR " + message);
        }

        /// <summary>Runs a piece of game code the way Unity does: an exception is written and counted.</summary>
        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Error(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        }

        public static void BeginLoad()
        {
            Loading = true;
        }

        /// <summary>Ends the scene load: Awake runs on every object that is active.</summary>
        public static void EndLoad()
        {
            Loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy) go.RunAwake();
            }
        }

        /// <summary>Forgets every object and all state, as a new start of the app.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) go.MarkDestroyed();
            objects.Clear();
            toDestroy.Clear();
            Action a;
            while (posted.TryDequeue(out a)) { }
            ErrorCount = 0;
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
            if (OnReset != null) OnReset();
        }

        /// <summary>One frame: posted callbacks, Start, Update, coroutines, then destruction.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Action a;
            int n = posted.Count;
            while (n-- > 0 && posted.TryDequeue(out a)) Guard(a);

            GameObject[] live = objects.ToArray();
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject go in live)
            {
                if (!go.activeInHierarchy || go.destroyed) continue;
                foreach (Component c in go.ComponentsArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) running.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in running)
            {
                if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.RunStart();
            }
            foreach (MonoBehaviour mb in running)
            {
                if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                mb.RunMessage("Update");
            }
            foreach (MonoBehaviour mb in running)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                mb.StepCoroutines();
            }
            Input.EndFrame();
            FlushDestroy();
        }

        internal static void FlushDestroy()
        {
            UnityEngine.Object[] list = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (UnityEngine.Object o in list)
            {
                GameObject go = o as GameObject;
                if (go != null) go.DestroyNow();
                else
                {
                    Component c = o as Component;
                    if (c != null) c.gameObject.RemoveComponent(c);
                    else o.MarkDestroyed();
                }
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentsArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) mb.RunMessage("OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Every live object, active or not, for the start's commands.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            return objects.ToArray();
        }
    }
}
