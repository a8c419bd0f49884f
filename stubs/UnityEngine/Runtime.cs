// Stand-in for the Unity engine: assets (Resources from a folder), PlayerPrefs kept in a file,
// Application settings, WWW doing real HTTP (honouring http_proxy) and file reads, input, audio
// objects that only keep their state, and the Android bridge of the USB piano plug-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Application
    {
        /// <summary>
        /// A plain field that starts as Android and can be set, unlike Unity, where platform is
        /// read-only and reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string streamingAssetsPath = Path.Combine(Path.GetTempPath(), "unity-streaming");
        public static string dataPath = Path.Combine(Path.GetTempPath(), "unity-data");
        public static string version = "1.0";
        public static int targetFrameRate = 30;
        /// <summary>The URLs the app asked the system to open (there is no browser here).</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only sets a flag, whereas Unity's player closes the application.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Writable fields with a fixed start size, unlike Unity, where these read the real screen
        /// resolution.
        /// </summary>
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(); return go == null ? null : go.GetComponent<Camera>(); } }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int downFrame = -1;
        public static Vector3 mousePosition;
        /// <summary>A key press that GetKeyDown reports during the next frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); downFrame = Engine.frameCount + 1; }
        public static bool GetKeyDown(KeyCode key) { return downFrame == Engine.frameCount && down.Contains(key); }
        internal static void EndFrame() { if (Engine.frameCount >= downFrame) down.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
        public override string ToString() { return text; }
    }

    public class Texture : Object { public int width = 2, height = 2; }

    public class Texture2D : Texture
    {
        public byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // PNG keeps its size in the IHDR chunk; other formats keep the default size
            if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
            // Any non-empty data counts as loaded and nothing is decoded, while Unity returns
            // false for bytes it cannot decode as PNG or JPG.
            return bytes != null && bytes.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored, while Unity's sprite keeps it.
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public class SpriteRenderer : Behaviour { public Sprite sprite; public Color color = Color.white; }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, playOnAwake;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound is made, and isPlaying stays true until Stop or Pause, whereas Unity's turns
        /// false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public static class Resources
    {
        /// <summary>The folder that holds the project's Resources (src/Resources); the start sets it.</summary>
        public static string root = "Resources";
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            // scripts load the same sprite every frame: the folder is listed once per asset
            string key = root + "|" + path + "|" + type.Name;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null) return found;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta"))
                .OrderBy(f => Rank(f, type)).FirstOrDefault();
            if (file == null) return null;
            Object o = LoadFile(file, type);
            found = o != null && type.IsInstanceOfType(o) ? o : null;
            if (found != null) loaded[key] = found;
            return found;
        }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, type)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
        }

        static int Rank(string file, Type type)
        {
            Type t = Kind(file);
            return type.IsAssignableFrom(t) ? 0 : 1;
        }
        static Type Kind(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": return typeof(Sprite);
                case ".ogg": case ".wav": case ".mp3": return typeof(AudioClip);
                default: return typeof(TextAsset);
            }
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.Name;
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            Type kind = Kind(file);
            byte[] bytes = File.ReadAllBytes(file);
            if (kind == typeof(Sprite))
            {
                Texture2D tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(bytes);
                if (type == typeof(Texture2D) || type == typeof(Texture)) o = tex;
                else if (type == typeof(GameObject))
                {
                    // Unity gives null for an image asked for as a GameObject; here a new object
                    // holding a SpriteRenderer is built.
                    GameObject go = new GameObject(name, false);
                    go.components.Add(new SpriteRenderer { m_GameObject = go, sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero) });
                    o = go;
                }
                else o = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            else if (kind == typeof(AudioClip)) o = new AudioClip { name = name };
            else o = new TextAsset { name = name, bytes = bytes, text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF') };
            cache[key] = o;
            return o;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the values are kept in, so that a later run sees them; the start sets it.</summary>
        public static string filePath = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(filePath))
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }
        /// <summary>Forgets the values read, so the file is read again (after the file path changes).</summary>
        public static void Reload() { values = null; }
        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(filePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)).ToArray());
        }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { string v; return Values.TryGetValue(key, out v) ? v : def; }
        /// <summary>
        /// Writes the file at once, as DeleteKey does, while Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)).ToArray())); }
        }
    }

    /// <summary>A real HTTP GET or POST, or a file read, done on a worker thread; isDone when it ends.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; private set; }
        volatile bool done;
        byte[] m_Bytes;
        string m_Error;
        Texture2D m_Texture;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            new Thread(() => Fetch(postData)) { IsBackground = true }.Start();
        }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Jumps from 0 to 1 at the end, unlike Unity, whose progress rises as data arrives.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? m_Error : null; } }
        public byte[] bytes { get { return done && m_Bytes != null ? m_Bytes : new byte[0]; } }
        public string text { get { return done && m_Bytes != null ? new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null) { m_Texture = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) }; m_Texture.LoadImage(bytes); }
                return m_Texture;
            }
        }
        public AudioClip audioClip { get { return bytes.Length == 0 ? null : new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; } }
        /// <summary>
        /// Does nothing, while Unity's Dispose aborts a request that is still running.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }

        void Fetch(byte[] postData)
        {
            try
            {
                if (url.StartsWith("file://")) { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
                if (!url.Contains("://")) { m_Bytes = File.ReadAllBytes(url); return; }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
                req.Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy);
                req.Timeout = 15000;
                if (postData != null)
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    m_Bytes = ReadAll(resp.GetResponseStream());
            }
            catch (WebException e)
            {
                HttpWebResponse resp = e.Response as HttpWebResponse;
                m_Error = resp != null ? (int)resp.StatusCode + " " + resp.StatusDescription : e.Message;
                if (resp != null) m_Bytes = ReadAll(resp.GetResponseStream());
            }
            catch (Exception e) { m_Error = e.Message; }
            finally { done = true; }
        }

        static byte[] ReadAll(Stream s)
        {
            using (MemoryStream ms = new MemoryStream()) { s.CopyTo(ms); return ms.ToArray(); }
        }
    }

    /// <summary>Stands in for the USB piano's Android plug-in reached through UnityPlayer's activity.</summary>
    public class AndroidJavaObject
    {
        /// <summary>Every byte frame the app sent to the piano, in order.</summary>
        public static readonly List<byte[]> sent = new List<byte[]>();
        /// <summary>Where the stand-in prints what it gets.</summary>
        public static TextWriter output = Console.Out;
        static string cameraName, dataAddress, statusAddress;

        public void Call(string method, params object[] args)
        {
            if (method == "setData")
            {
                byte[] data = (byte[])args[0];
                lock (sent) sent.Add(data);
                output.WriteLine("[usb piano] " + string.Join(" ", data.Select(b => b.ToString()).ToArray()));
            }
            else if (method == "setCameraName") cameraName = (string)args[0];
            else if (method == "setSendDataAddress") dataAddress = (string)args[0];
            else if (method == "setSendStatusAddress") statusAddress = (string)args[0];
        }
        public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(); }

        /// <summary>The plug-in sends a key or a cable state to the object and method the app set.</summary>
        public static void SendKey(string data) { Send(dataAddress, data); }
        public static void SendState(string state) { Send(statusAddress, state); }
        static void Send(string method, string arg)
        {
            Engine.Post(() =>
            {
                GameObject go = cameraName == null ? null : GameObject.Find(cameraName);
                if (go != null && method != null) go.SendMessage(method, arg);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, so every instance stands for the same plug-in.
        /// </summary>
        public AndroidJavaClass(string className) { }
    }
}

// the scripts import this namespace; nothing in it is called
namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
}
