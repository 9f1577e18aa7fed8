// Stand-in for Unity's platform services: Debug, Input, PlayerPrefs, Application, SystemInfo, Screen, WWW, Resources, SceneManager, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's platform services for a headless run: logs go to standard error, input is
    /// set ahead of each simulated frame, PlayerPrefs and a device id live in files under
    /// persistentDataPath, WWW requests go to GAME_SERVER_URL, Resources reads folders on disk, and
    /// Android, URL, quit and scene calls are only recorded in Application.Log.
    /// </summary>
    public static class Debug
    {
        /// <summary>Stand-in's own: every LogError/LogException message since the last EngineLoop.Reset.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) { Errors.Add("" + message); Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception)
        {
            Errors.Add(exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine("Exception: " + exception);
        }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition, rawPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_pKeyUp = new HashSet<KeyCode>(), s_pKeyDown = new HashSet<KeyCode>();
        static Touch[] s_pTouches = new Touch[0];
        static bool s_bMouseDown, s_bMouseHeld, s_bMouseUp;

        /// <summary>Stand-in's own: GetKeyUp(key) is true during the next EngineLoop.Step only.</summary>
        public static void SetKeyUp(KeyCode key) => s_pKeyUp.Add(key);
        /// <summary>Stand-in's own: GetKeyDown(key) and GetKey(key) are true during the next EngineLoop.Step only.</summary>
        public static void SetKeyDown(KeyCode key) => s_pKeyDown.Add(key);
        /// <summary>Stand-in's own: mouse button 0 state and position for the next EngineLoop.Step.</summary>
        public static void SetMouse(bool down, bool held, bool up, Vector2 position) { s_bMouseDown = down; s_bMouseHeld = held; s_bMouseUp = up; mousePosition = position; }
        /// <summary>Stand-in's own: the touches of the next EngineLoop.Step.</summary>
        public static void SetTouch(params Touch[] touches) => s_pTouches = touches ?? new Touch[0];
        internal static void EndFrame() { s_pKeyUp.Clear(); s_pKeyDown.Clear(); s_pTouches = new Touch[0]; s_bMouseDown = s_bMouseHeld = s_bMouseUp = false; }
        internal static void Clear() { EndFrame(); mousePosition = Vector3.zero; }

        public static bool GetKeyUp(KeyCode key) => s_pKeyUp.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_pKeyDown.Contains(key);
        /// <summary>
        /// True only on the frame the key was set down, unlike Unity, where it stays true while the
        /// key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => s_pKeyDown.Contains(key);
        public static bool anyKeyDown => s_pKeyDown.Count > 0 || s_bMouseDown;
        public static bool anyKey => s_pKeyDown.Count > 0 || s_bMouseDown || s_bMouseHeld;
        /// <summary>
        /// Only button 0 is tracked; other buttons always read false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_bMouseDown;
        public static bool GetMouseButton(int button) => button == 0 && (s_bMouseDown || s_bMouseHeld);
        public static bool GetMouseButtonUp(int button) => button == 0 && s_bMouseUp;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => s_pTouches.Length;
        public static Touch[] touches => (Touch[])s_pTouches.Clone();
        public static Touch GetTouch(int index) => s_pTouches[index];
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_pValues;
        static string s_strFile;

        internal static void Reload() { s_pValues = null; }
        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_pValues != null) return s_pValues;
                s_pValues = new Dictionary<string, KeyValuePair<char, string>>();
                s_strFile = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (File.Exists(s_strFile))
                    foreach (string line in File.ReadAllLines(s_strFile))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3 && p[0].Length == 1) s_pValues[Unescape(p[1])] = new KeyValuePair<char, string>(p[0][0], Unescape(p[2]));
                    }
                return s_pValues;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which writes on Save or quit.
        /// </summary>
        static void Set(string key, char type, string value) { Values[key] = new KeyValuePair<char, string>(type, value); Save(); }
        static string Get(string key, char type) => Values.TryGetValue(key, out KeyValuePair<char, string> v) && v.Key == type ? v.Value : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { string s = Get(key, 'i'); return s == null ? defaultValue : int.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) { string s = Get(key, 'f'); return s == null ? defaultValue : float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Dictionary<string, KeyValuePair<char, string>> v = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(s_strFile));
            File.WriteAllLines(s_strFile, v.Select(kv => kv.Value.Key + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.Value)));
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Arabic = 1, Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42 }

    public static class Application
    {
        /// <summary>Stand-in's own: OpenURL, Quit, Android calls and scene loads, one line each, since the last EngineLoop.Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        static NetworkReachability? s_eReach;

        public static string version => "1.0.0";
        /// <summary>
        /// Platform, editor, mobile and language flags are fixed values.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static string dataPath => AppContext.BaseDirectory;
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                p = string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), ".unitydata") : Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath => persistentDataPath;

        /// <summary>Initially from UNITY_OFFLINE ("1" = NotReachable); the setter is the stand-in's own (the host's `net on/off`).</summary>
        public static NetworkReachability internetReachability
        {
            get => s_eReach ?? (Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
            set => s_eReach = value;
        }
        internal static void ResetState() { s_eReach = null; Log.Clear(); }
        internal static void Record(string line) { Log.Add(line); Console.Error.WriteLine(line); }

        public static void OpenURL(string url) => Record("[Application] OpenURL " + url);
        public static void Quit() => Record("[Application] Quit");
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "device_id.txt");
                // A random id kept in a file, so it changes when the data folder is cleared.
                if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(f).Trim();
            }
        }
        public static string deviceModel => "stand-in";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        /// <summary>
        /// Memory the garbage collector can use, in MiB, not the device's RAM as in Unity.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        /// <summary>
        /// Fixed screen size and dpi; setting orientation only stores the value.
        /// </summary>
        public static int width => 320;
        public static int height => 480;
        public static float dpi => 160;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_pFields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_pFields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_pFields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    /// <summary>A real HTTP GET (POST with a form) sent to GAME_SERVER_URL with the url's path and query kept; fails as offline when unset.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient s_pClient = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(15) };
        static readonly List<WWW> s_pPending = new List<WWW>();
        readonly Task m_pTask;
        volatile bool m_bDone;
        byte[] m_pBytes = new byte[0];
        string m_strError;

        public WWW(string url) : this(url, (WWWForm)null) { }
        /// <summary>
        /// Fetches from GAME_SERVER_URL with the url's path and query instead of the url's own
        /// host, unlike Unity; a file: base reads a local file synchronously.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string strBase = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (Application.internetReachability == NetworkReachability.NotReachable) { Fail("Cannot connect to destination host (offline)"); return; }
            if (string.IsNullOrEmpty(strBase)) { Fail("Cannot resolve destination host (GAME_SERVER_URL is not set)"); return; }
            string strPath = Uri.TryCreate(url, UriKind.Absolute, out Uri u) ? u.PathAndQuery : "/" + url.TrimStart('/');
            if (strBase.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string f = Path.Combine(new Uri(strBase).LocalPath, Uri.UnescapeDataString(strPath.Split('?')[0]).TrimStart('/'));
                if (File.Exists(f)) { m_pBytes = File.ReadAllBytes(f); m_bDone = true; } else Fail("404 Not Found");
                return;
            }
            string strTarget = strBase.TrimEnd('/') + strPath;
            HttpContent body = form == null ? null : new ByteArrayContent(form.data);
            body?.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            m_pTask = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = body == null ? await s_pClient.GetAsync(strTarget) : await s_pClient.PostAsync(strTarget, body))
                    {
                        m_pBytes = await r.Content.ReadAsByteArrayAsync();
                        if (!r.IsSuccessStatusCode) m_strError = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception ex) { m_strError = ex.Message; }
                m_bDone = true;
            });
            lock (s_pPending) s_pPending.Add(this);
        }
        void Fail(string error) { m_strError = error; m_bDone = true; }

        // Frames are simulated, so the next frame waits (once per request, at most 15 s) for requests in flight.
        internal static void WaitPending()
        {
            WWW[] p;
            lock (s_pPending) { p = s_pPending.ToArray(); s_pPending.Clear(); }
            foreach (WWW w in p) w.m_pTask.Wait(TimeSpan.FromSeconds(15));
        }

        public string url { get; }
        public bool isDone => m_bDone;
        /// <summary>
        /// Only 0 or 1: no partial progress.
        /// </summary>
        public float progress => m_bDone ? 1 : 0;
        public string error => m_bDone ? m_strError : null;
        public byte[] bytes => m_bDone ? m_pBytes : new byte[0];
        public string text => m_bDone ? Encoding.UTF8.GetString(m_pBytes) : "";
        /// <summary>
        /// Reads only a PNG's size, so the texture has no decoded pixels.
        /// </summary>
        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void Dispose() { }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] m_pBytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_pBytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_pBytes = bytes; }
        public string text { get { using (StreamReader r = new StreamReader(new MemoryStream(m_pBytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
        public byte[] bytes => m_pBytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static IEnumerable<string> Roots()
        {
            yield return Path.Combine(AppContext.BaseDirectory, "Resources");
            yield return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
        }
        static string FindFile(string path)
        {
            foreach (string root in Roots())
            {
                string dir = Path.GetDirectoryName(Path.Combine(root, path));
                if (!Directory.Exists(dir)) continue;
                string f = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(x => x, StringComparer.Ordinal).FirstOrDefault();
                if (f != null) return f;
            }
            return null;
        }
        // Art is not shipped: a blank placeholder named after the path's last segment; a TextAsset is the file's content.
        static Object Make(Type type, string name, string file)
        {
            if (type == typeof(TextAsset)) return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(Object)) return file == null ? null : Make(Art(file) ? typeof(Sprite) : typeof(TextAsset), name, file);
            // A blank 32 by 32 sprite is returned even when no file matches, unlike Unity, which
            // returns null for a missing asset.
            if (type == typeof(Sprite)) { Texture2D t = new Texture2D(32, 32) { name = name }; return Sprite.Create(t, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f)); }
            if (type == typeof(Texture) || type == typeof(Texture2D)) { Texture2D t = new Texture2D(32, 32) { name = name }; if (file != null) t.LoadImage(File.ReadAllBytes(file)); return t; }
            // These types come back as empty named objects, with or without a file.
            if (type == typeof(Font) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(AnimationClip) || type == typeof(RuntimeAnimatorController))
            {
                Object o = (Object)Activator.CreateInstance(type, true); o.name = name; return o;
            }
            return null;
        }
        static bool Art(string file) => new[] { ".png", ".jpg", ".jpeg", ".psd", ".tga" }.Contains(Path.GetExtension(file).ToLowerInvariant());

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => Make(systemTypeInstance, Path.GetFileName(path), FindFile(path));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            foreach (string root in Roots())
            {
                string dir = Path.Combine(root, path);
                if (Directory.Exists(dir))
                    return Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal)
                        .Select(f => Make(systemTypeInstance, Path.GetFileNameWithoutExtension(f), f)).Where(o => o != null).ToArray();
            }
            return new Object[0];
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => EngineLoop.AllOfType(typeof(T), true).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) => EngineLoop.AllOfType(type, true).ToArray();
        /// <summary>
        /// Does nothing, unlike Unity, which unloads the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done at once, unlike Unity's asynchronous operations.
        /// </summary>
        public bool isDone => true;
        public float progress => 1;
        public bool allowSceneActivation { get; set; } = true;
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string m_strName;
        public AndroidJavaObject(string className, params object[] args) { m_strName = className; Application.Record("[Android] new " + className); }
        internal AndroidJavaObject(string name, bool bProxy) { m_strName = name; }
        /// <summary>
        /// Calls nothing over JNI: each call and field access is only recorded, and results are
        /// default values or a recording proxy object.
        /// </summary>
        T Answer<T>(string what, string member, object[] args)
        {
            Application.Record("[Android] " + what + " " + m_strName + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_strName + "." + member, true) : default(T);
        }
        public void Call(string methodName, params object[] args) => Answer<object>("Call", methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>("Call", methodName, args);
        public void CallStatic(string methodName, params object[] args) => Answer<object>("CallStatic", methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>("CallStatic", methodName, args);
        public T Get<T>(string fieldName) => Answer<T>("Get", fieldName, null);
        public T GetStatic<T>(string fieldName) => Answer<T>("GetStatic", fieldName, null);
        public void Set<T>(string fieldName, T value) => Answer<object>("Set", fieldName, new object[] { value });
        public void SetStatic<T>(string fieldName, T value) => Answer<object>("SetStatic", fieldName, new object[] { value });
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { Application.Record("[Android] class " + className); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        /// <summary>
        /// Always the same single scene, named Main, at index 0.
        /// </summary>
        public string name => "Main";
        public int buildIndex => 0;
        public bool isLoaded => true;
        public bool IsValid() => true;
        public int rootCount => GetRootGameObjects().Length;
        /// <summary>Root objects in creation order, inactive ones included.</summary>
        public GameObject[] GetRootGameObjects() => EngineLoop.s_pObjects.Where(g => g.m_pTransform.m_pParent == null).ToArray();
    }
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
        public static int sceneCount => 1;
        /// <summary>
        /// Only records the request; the scene and its objects stay as they are, unlike Unity.
        /// </summary>
        public static void LoadScene(string sceneName) => Application.Record("[SceneManager] LoadScene " + sceneName);
        public static void LoadScene(int sceneBuildIndex) => Application.Record("[SceneManager] LoadScene " + sceneBuildIndex);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}
