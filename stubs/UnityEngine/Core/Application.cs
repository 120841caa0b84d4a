// Stand-in for UnityEngine.Application, Debug, PlayerPrefs, Screen, Camera, SystemInfo, QualitySettings, Cursor: plain values; logs to stderr; PlayerPrefs in a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, French = 14, German = 15, Spanish = 34, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static partial class Application
    {
        static string s_Persistent;
        /// <summary>Where the program keeps its data; set by the start (--data) and by tests (a temp folder).</summary>
        public static string persistentDataPath
        {
            get { if (s_Persistent == null) s_Persistent = Path.Combine(Path.GetTempPath(), "unity-standin-data"); Directory.CreateDirectory(s_Persistent); return s_Persistent; }
            set { s_Persistent = value; PlayerPrefs.Unload(); }
        }
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string consoleLogPath => "";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Fixed answers: a batch-mode player that is focused and playing, whereas Unity reports
        /// how the program really runs.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static bool isBatchMode => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Program";
        public static string companyName { get; set; } = "";
        public static string identifier { get; set; } = "program";
        public static string unityVersion => "stand-in";
        public static string buildGUID => "";
        public static string absoluteURL => "";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isQuitting { get; private set; }
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action<bool> focusChanged;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        /// <summary>Quit: marks quitting and tells listeners; the host (start) ends its loop when it sees isQuitting.</summary>
        public static void Quit() => Quit(0);
        /// <summary>
        /// exitCode is ignored and the process is not ended here, whereas Unity exits the player
        /// with that code.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null && wantsToQuit.GetInvocationList().Cast<Func<bool>>().Any(f => !f())) return;
            isQuitting = true;
            foreach (var b in Engine.s_Behaviours.ToArray()) if (Object.Alive(b)) Lifecycle.CallByName(b, "OnApplicationQuit", null);
            quitting?.Invoke();
        }
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        internal static void RaiseLog(string msg, string stack, LogType type) { logMessageReceived?.Invoke(msg, stack, type); logMessageReceivedThreaded?.Invoke(msg, stack, type); }
        internal static void ResetQuit() { isQuitting = false; }
    }

    public static partial class Debug
    {
        /// <summary>Minimum type written to stderr (Log writes everything).</summary>
        public static bool Quiet;
        public static bool isDebugBuild => true;
        public static ILogger unityLogger { get; } = new Logger();
        internal static void Write(LogType type, object message, Object context = null)
        {
            var s = message?.ToString() ?? "Null";
            // Listeners always get an empty stack trace, unlike Unity, which passes the trace for
            // the message.
            Application.RaiseLog(s, "", type);
            if (Quiet && type == LogType.Log) return;
            var prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            try { Console.Error.WriteLine(prefix + s); } catch { }
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message, context);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
        public static void LogAssertion(object message) => Write(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }
        /// <summary>
        /// Break and the draw calls do nothing here; Unity pauses the editor or draws the lines in
        /// the Scene view.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(object message);
        void Log(LogType logType, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogException(Exception exception);
    }
    public partial class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public void Log(object message) { if (logEnabled) Debug.Write(LogType.Log, message); }
        /// <summary>
        /// filterLogType is never checked, so every type is written; Unity's Logger drops types its
        /// filter excludes.
        /// </summary>
        public void Log(LogType logType, object message) { if (logEnabled) Debug.Write(logType, message); }
        public void LogWarning(string tag, object message) { if (logEnabled) Debug.Write(LogType.Warning, tag + ": " + message); }
        public void LogError(string tag, object message) { if (logEnabled) Debug.Write(LogType.Error, tag + ": " + message); }
        public void LogException(Exception exception) { if (logEnabled) Debug.Write(LogType.Exception, exception); }
    }

    /// <summary>PlayerPrefs: kept in memory and saved as JSON to persistentDataPath/PlayerPrefs.json.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        internal static void Unload() { s_Values = null; }
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        var j = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(FilePath));
                        foreach (var p in j.Properties())
                            s_Values[p.Name] = p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? (object)(int)p.Value : p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return s_Values;
            }
        }
        /// <summary>
        /// Each setter writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            try { File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(Values, Newtonsoft.Json.Formatting.Indented)); }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
        }
    }

    public partial struct Resolution { public int width, height; public int refreshRate; public override string ToString() => $"{width} x {height}"; }

    public static partial class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        /// <summary>
        /// The new size applies at once; Unity applies a resolution change at the end of the frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
    }

    public static partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static partial class SystemInfo
    {
        /// <summary>
        /// Fixed device values; deviceUniqueIdentifier is the same on every machine, unlike Unity's
        /// per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => "standin-device";
        public static string deviceModel => "stand-in";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 8192;
        public static string graphicsDeviceName => "none";
        public static int processorCount => Environment.ProcessorCount;
        public static bool supportsGyroscope => false;
    }

    public static partial class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        static int s_Level = 2;
        public static int GetQualityLevel() => s_Level;
        public static void SetQualityLevel(int index) => s_Level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A camera that maps screen pixels to world units plainly (orthographic, centred on its position).</summary>
    public partial class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();
        public Camera() { s_All.Add(this); }
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => !Alive(c));
                // Falls back to any active camera when none is tagged MainCamera; Unity returns
                // null then.
                return s_All.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")) ?? s_All.FirstOrDefault(c => c.isActiveAndEnabled);
            }
        }
        /// <summary>
        /// Unity gives the camera rendering right now, or null outside rendering; here it is simply
        /// main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras => s_All.Where(c => Alive(c) && c.isActiveAndEnabled).ToArray();
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight;
        public RenderTexture targetTexture { get; set; }
        public bool forceIntoRenderTexture { get; set; }
        float UnitsPerPixel => orthographicSize * 2f / Math.Max(1, pixelHeight);
        /// <summary>
        /// Maps as an unrotated orthographic camera whatever orthographic, fieldOfView and the
        /// rotation say, with p.z added to the camera's z; Unity honours perspective and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform != null ? transform.position : Vector3.zero; float u = UnitsPerPixel;
            return new Vector3(c.x + (p.x - pixelRect.x - pixelWidth / 2f) * u, c.y + (p.y - pixelRect.y - pixelHeight / 2f) * u, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform != null ? transform.position : Vector3.zero; float u = UnitsPerPixel;
            return new Vector3((w.x - c.x) / u + pixelRect.x + pixelWidth / 2f, (w.y - c.y) / u + pixelRect.y + pixelHeight / 2f, w.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3((p.x - pixelRect.x) / Math.Max(1, pixelWidth), (p.y - pixelRect.y) / Math.Max(1, pixelHeight), p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * pixelWidth + pixelRect.x, p.y * pixelHeight + pixelRect.y, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
        public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), transform != null ? transform.forward : Vector3.forward);
        public void Render() { }
    }
}
