// Stand-in for the Unity engine: application, saved values, web requests, input, physics, rendering and sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public enum SystemLanguage { Chinese, English, Japanese }

    public static class Application
    {
        public static int targetFrameRate;
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Chinese; } }
        public static string persistentDataPath { get { return Environment.CurrentDirectory; } }
        public static int loadedLevel { get { return Engine.LevelIndex; } }
        public static string loadedLevelName { get { return Engine.levelName; } }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static void OpenURL(string url) { Engine.Print("url", url); }

        public static void Quit()
        {
            Engine.Print("quit", string.Empty);
            Engine.quitRequested = true;
        }

        /// <summary>Writes a blank placeholder PNG, as there is no renderer.</summary>
        public static void CaptureScreenshot(string fileName)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log", message == null ? "Null" : message.ToString()); }
    }

    /// <summary>Kept in a plain text file, one key=value a line, at the path PLAYER_PREFS_FILE gives.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ?? "playerprefs.txt"; } }

        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
            {
                values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1).Replace("\\n", "\n");
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { int value; return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.ContainsKey(key) ? Values[key] : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.Replace("\n", "\\n")));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET; it is done when the constructor returns.</summary>
    public class WWW
    {
        static HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(3) }) { Timeout = TimeSpan.FromSeconds(10) };
        public string text = string.Empty;
        public string error;
        public Texture2D texture;
        public bool isDone = true;

        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                string type = response.Content.Headers.ContentType == null ? string.Empty : response.Content.Headers.ContentType.MediaType;
                if (type.StartsWith("image/")) texture = new Texture2D { name = url };
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public Texture2D textureNonReadable { get { return texture; } }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        /// <summary>The response is read whole when constructed, so nothing is left to release.</summary>
        public void Dispose() { }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources[path]; }
    }

    public static class Input
    {
        internal static bool down, held, up;
        static Vector3 position;
        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButtonDown(int button) { return down; }
        public static bool GetMouseButton(int button) { return held; }
        public static bool GetMouseButtonUp(int button) { return up; }

        /// <summary>The host presses the pointer at a world position; screen and world share coordinates.</summary>
        public static void Press(float x, float y)
        {
            position = new Vector3(x, y, 0);
            down = held = true;
        }

        public static void Release()
        {
            held = false;
            up = true;
        }

        internal static void EndFrame() { down = up = false; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        internal List<GameObject> touching = new List<GameObject>();

        /// <summary>A force over one fixed step of 0.02 s.</summary>
        public void AddForce(Vector2 force) { velocity += force * (0.02f / mass); }

        /// <summary>
        /// Moves by velocity, one axis at a time; the part of the step and of the velocity into a wall's box
        /// is dropped, with the collider taken as the square around its circle. A touch that begins calls
        /// OnCollisionEnter2D.
        /// </summary>
        internal void Step(float deltaTime, List<BoxCollider2D> walls)
        {
            var circle = GetComponent<Collider2D>();
            float r = circle == null ? 0 : circle.radius * Mathf.Abs(transform.lossyScale.y);
            if (circle == null) walls = new List<BoxCollider2D>();
            float[] p = { transform.position.x, transform.position.y }, v = { velocity.x, velocity.y };
            for (int a = 0; a < 2; a++)
            {
                float next = p[a] + v[a] * deltaTime;
                foreach (BoxCollider2D wall in walls)
                {
                    float[] c = { wall.transform.position.x, wall.transform.position.y }, h = { wall.size.x / 2, wall.size.y / 2 };
                    if (Mathf.Abs(p[1 - a] - c[1 - a]) >= h[1 - a] + r || Mathf.Abs(next - c[a]) >= h[a] + r || v[a] * (c[a] - p[a]) <= 0) continue;
                    float limit = v[a] > 0 ? c[a] - h[a] - r : c[a] + h[a] + r;
                    next = v[a] > 0 ? Mathf.Min(next, Mathf.Max(p[a], limit)) : Mathf.Max(next, Mathf.Min(p[a], limit));
                    v[a] = 0;
                }
                p[a] = next;
            }
            transform.position = new Vector3(p[0], p[1], transform.position.z);
            velocity = new Vector2(v[0], v[1]);
            List<GameObject> touches = walls.Where(w => Mathf.Abs(p[0] - w.transform.position.x) <= w.size.x / 2 + r + 1e-4f
                && Mathf.Abs(p[1] - w.transform.position.y) <= w.size.y / 2 + r + 1e-4f).Select(w => w.gameObject).ToList();
            foreach (GameObject wall in touches.Except(touching).ToList())
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>()) Engine.Call(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = wall });
            }
            touching = touches;
        }
    }

    /// <summary>A circle of radius times the object's scale around its position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    /// <summary>An axis-aligned box of size around its position, such as a wall of the tank.</summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.components.OfType<Collider2D>().FirstOrDefault(c => c.gameObject.activeInHierarchy
                && Vector2.Distance(point, c.transform.position) <= c.radius * Mathf.Abs(c.transform.lossyScale.y));
        }
    }

    public class Light : Behaviour
    {
        public float spotAngle = 30;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("bgm", "play " + clip.name + (mute ? " (muted)" : string.Empty));
        }

        public void Stop()
        {
            if (isPlaying) Engine.Print("bgm", "stop");
            isPlaying = false;
        }
    }
}
