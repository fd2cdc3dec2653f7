// Stand-in for the Unity engine's services (not the engine): time, PlayerPrefs, Application, WWW,
// JsonUtility, the device, a renderer that draws a blank screen, audio that plays nothing, input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        /// <summary>
        /// Always "1.0" here, unlike Unity, which returns the version set for the project.
        /// </summary>
        public static string version => "1.0";
        public static bool isMobilePlatform => false;

        public static void LoadLevel(string name) => Engine.pendingScene = name;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "wordgame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentCulture.EnglishName.Split(' ')[0], out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder and written through on every change.</summary>
    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        static Dictionary<string, string[]> values;

        static Dictionary<string, string[]> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (loadedFrom != file)
                {
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
                    loadedFrom = file;
                }
                return values;
            }
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = new[] { type, value };
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }

        static string Get(string key, string type) => Values.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value);
        public static int GetInt(string key) => int.Parse(Get(key, "int") ?? "0", CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Get(key, "float") ?? "0", CultureInfo.InvariantCulture);
        public static string GetString(string key) => Get(key, "string") ?? string.Empty;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            File.WriteAllText(loadedFrom, "{}");
        }
    }

    public static class SystemInfo
    {
        /// <summary>Made once and kept in the data folder: a fresh data folder is a fresh device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file);
            }
        }
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    /// <summary>A real HTTP GET, made synchronously: the download is done when the constructor returns.</summary>
    public class WWW
    {
        public string text { get; }
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                // A failed download only logs and leaves text empty; there is no error property,
                // unlike Unity's WWW, which reports the failure in error.
                Debug.Log("WWW failed: " + url + ": " + e.Message);
                text = string.Empty;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public properties as well as public fields
        /// and skips private fields, unlike Unity, which writes public and [SerializeField] fields
        /// but no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, whatever the display.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// max itself is never returned, unlike Unity's float Range, where both ends are included.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture : Object
    {
        public int width, height;
        internal Color[] pixels;

        internal Texture(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        internal void CheckBounds(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > width || y + h > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            rt.CheckBounds(sx, sy, w, h);
            CheckBounds(destX, destY, w, h);
            for (int y = 0; y < h; y++)
                Array.Copy(rt.pixels, (sy + y) * rt.width + sx, pixels, (destY + y) * width + destX, w);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBounds(x, y, blockWidth, blockHeight);
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, colors.Length);
        }

        public void Apply() { }
    }

    /// <summary>The renderer stand-in: Render fills the target with a blank colour.</summary>
    public class Camera : Component
    {
        /// <summary>
        /// A single camera that belongs to no GameObject, so its gameObject is null, unlike Unity,
        /// which looks up the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get; } = new Camera();
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(1, 1, 1, 1);

        public void Render()
        {
            RenderTexture target = targetTexture ?? RenderTexture.active;
            if (target != null) Array.Fill(target.pixels, backgroundColor);
        }

        /// <summary>
        /// Returns the point unchanged, unlike Unity, which projects it through the camera onto the
        /// screen.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public class AudioClip : Object { }

    /// <summary>Keeps its state and plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1f, volume = 1f;
        public bool playOnAwake;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Plays a clip of `length` seconds, which moves nothing; it starts when its object is shown.</summary>
    public class Animation : Behaviour
    {
        public float length = 1f;
        float playedAt = float.NegativeInfinity;
        public bool isPlaying => Time.time < playedAt + length;
        public void Play() => playedAt = Time.time;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class CanvasRenderer
    {
        float alpha = 1f;
        public void SetAlpha(float a) => alpha = a;
        public float GetAlpha() => alpha;
    }
}
