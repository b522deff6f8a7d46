// Stand-in for Unity's value types and static services (UnityEngine): vectors, colours, Random, Time,
// Input, Application, Debug, PlayerPrefs kept in a file, and WWW as a real HTTP GET through HttpClient.
// Only the members that src/ calls, plus what the example host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Components print in the default float format, for example (1, 0.5, 0), unlike Unity,
        /// which rounds them to fixed decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// identity here is the all-zero default quaternion, unlike Unity, whose identity has w =
        /// 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
        public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                } while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
                return v;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        /// <summary>The keys the host holds down this frame.</summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string bundleIdentifier;

        /// <summary>
        /// In this stub, Quit only sets Engine.quit, which the example host's read loop and
        /// Game.Wait check; it does not end the process as a Unity build does.
        /// </summary>
        public static void Quit() { Engine.quit = true; }

        /// <summary>Nothing can open a store here: the address goes to the log.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Values live in memory and, once the host opens a file, are written to it at every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>For the host: starts from the file's values (none when path is null or missing).</summary>
        public static void Open(string path)
        {
            values.Clear();
            file = path;
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static float GetFloat(string key) { string v = Get(key); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }
        public static int GetInt(string key) { string v = Get(key); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key) ?? ""; }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        static string Get(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    /// <summary>A real HTTP GET, started at once; error is null after a successful answer.</summary>
    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url) { request = Get(url); }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return request.IsCompleted ? request.Result : null; } }

        internal bool Finish()
        {
            request.Wait();
            return true;
        }

        static async Task<string> Get(string url)
        {
            try
            {
                // Here the request gives up after ten seconds and the exception's message becomes
                // error; Unity's WWW sets no such time limit.
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    return response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
