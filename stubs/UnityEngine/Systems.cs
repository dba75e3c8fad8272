// Stand-in for UnityEngine's services: Time (scaled), Input (one frame of taps and keys, location from
// SNAKE_LOCATION), Screen, Application, SystemInfo, PlayerPrefs (kept in a file under SNAKE_PREFS),
// Debug, Handheld; what the device does (sounds, vibration, links) is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>Unscaled frame time; the frame loop decides how fast it runs.</summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    public class LocationService
    {
        LocationServiceStatus state = LocationServiceStatus.Stopped;

        public bool isEnabledByUser { get { return Settings.Location.Contains(","); } }
        public LocationServiceStatus status { get { return state; } }

        /// <summary>
        /// Goes straight to Running or Failed within the call, while Unity's service reports
        /// Initializing first.
        /// </summary>
        public void Start() { state = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
        public void Stop() { state = LocationServiceStatus.Stopped; }

        public LocationInfo lastData
        {
            get
            {
                LocationInfo info = new LocationInfo();
                string[] p = Settings.Location.Split(',');
                if (p.Length == 2)
                {
                    float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out info.latitude);
                    float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out info.longitude);
                }
                return info;
            }
        }
    }

    public static class Input
    {
        static bool mouseDown;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
        public static LocationService location = new LocationService();

        /// <summary>
        /// Only button 0 can ever be down here, while Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>A press at a screen point during the next frame.</summary>
        public static void Tap(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            mouseDown = true;
        }

        /// <summary>A key that is down during the next frame.</summary>
        public static void Press(KeyCode key) { keys.Add(key); }

        internal static void EndFrame()
        {
            mouseDown = false;
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            location = new LocationService();
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size that any code may overwrite, while Unity's width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string identifier { get { return "com.example.snakeladder"; } }
        /// <summary>
        /// Always Android here, whatever the host, while Unity reports the platform the player runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static NetworkReachability internetReachability
        {
            get { return Settings.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url) { Engine.Print("device: open " + url); }

        public static void Quit()
        {
            Engine.Print("device: app quits");
            // The call does not end the app as Unity's Quit does in a built player; it only prints
            // and sets Engine.QuitRequested.
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Settings.DeviceId; } }
        public static string deviceModel { get { return "Headless Phone"; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Print("device: vibrate"); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Prints nothing unless the Log setting is on, while Unity's Log always writes to the
            // console.
            if (Settings.Log) Engine.Print("log: " + message);
        }

        public static void LogError(object message) { Engine.Error(Convert.ToString(message)); }
    }

    /// <summary>Kept in SNAKE_PREFS/prefs.json; Save writes the file, the first read loads it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Settings.PrefsFolder, "prefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        /// <summary>Reads the prefs file again, as a new start of the app does.</summary>
        public static void Load()
        {
            values = new Dictionary<string, JsonElement>();
            if (!File.Exists(FilePath)) return;
            Dictionary<string, JsonElement> read = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
            if (read != null) values = read;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Settings.PrefsFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void DeleteAll() { Values.Clear(); }

        internal static void Forget() { values = null; }
    }
}
