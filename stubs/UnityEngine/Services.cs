// Stand-in for the game engine (Unity): time, input, random numbers, saved preferences, resources,
// scene loading, coroutine waits, the application, logging, attributes and web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// This stub always gives a fixed 1/60 of a second, whatever the frame took, while Unity
        /// measures each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return Stage.time; } }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape, Tab
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Stage.IsDown(key); }
    }

    public static class Random
    {
        public static int Range(int min, int max) { return max <= min ? min : Stage.random.Next(min, max); }
        /// <summary>
        /// Both float results here exclude the upper bound, because NextDouble never returns 1,
        /// whereas Unity's float Range and value can return the maximum itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)Stage.random.NextDouble() * (max - min); }
        public static float value { get { return (float)Stage.random.NextDouble(); } }
    }

    public static class PlayerPrefs
    {
        public static string GetString(string key) { return GetString(key, ""); }
        /// <summary>
        /// This stub keeps preferences only in memory in Stage.prefs, so Stage.Reset loses them,
        /// whereas Unity writes them to persistent storage.
        /// </summary>
        public static string GetString(string key, string defaultValue) { return Stage.prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Stage.prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Stage.prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Stage.prefs[key] = value; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Stage.prefabs.TryGetValue(path, out GameObject p) ? p : null; }
        /// <summary>
        /// The type argument is ignored, and only prefabs registered through Stage.Prefab are
        /// found.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) { return Load(path); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
        public float progress;
    }

    public class Coroutine : YieldInstruction { internal bool done; }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;

        public static void OpenURL(string url) { Stage.Print("OpenURL " + url); }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Stage.Print("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Stage.Print(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Stage.Print("Error: " + message); }
    }

    public class PropertyAttribute : Attribute { }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;
        public SpaceAttribute(float height) { this.height = height; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
    }

    /// <summary>
    /// A real HTTP request, made when the object is built. The setting WWW_BASE_URL (for example
    /// http://127.0.0.1:5000) sends every https host the scripts name to that address instead.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        public string text = "";
        public string error;
        public byte[] bytes = new byte[0];
        public bool isDone;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string target = Redirect(url);
            try
            {
                // The request blocks the constructor until it completes, so isDone is already true
                // on return, while Unity's WWW runs in the background and must be waited on.
                HttpResponseMessage response = form == null
                    ? client.GetAsync(target).Result
                    : client.PostAsync(target, new FormUrlEncodedContent(form.fields)).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
            isDone = true;
        }

        static string Redirect(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            if (string.IsNullOrEmpty(baseUrl) || !url.StartsWith("https://")) return url;
            int slash = url.IndexOf('/', "https://".Length);
            return baseUrl.TrimEnd('/') + (slash < 0 ? "/" : url.Substring(slash));
        }

        /// <summary>Width and height read from the PNG header; any other data gives the engine's 8x8 error image.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                Texture2D t = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
                t.name = url.Substring(url.LastIndexOf('=') + 1);
                return t;
            }
        }

        public void Dispose() { bytes = new byte[0]; text = ""; }

        int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Stage.RequestLoad(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Stage.RequestLoad(sceneName); }
    }
}
