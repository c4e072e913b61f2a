// Stand-in for the Unity engine's services: PlayerPrefs, Resources, textures and cameras, the screen,
// IMGUI, WWW requests and the Android Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>Kept in a file in persistentDataPath, so the values outlive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static IEnumerable<string> keys => values.Keys;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
    }

    /// <summary>Images under dataPath/Resources, each a Texture2D named by its file.</summary>
    public static class Resources
    {
        static string root => Path.Combine(Application.dataPath, "Resources");

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(Texture2D.FromFile).ToArray();
        }

        public static Object Load(string path)
        {
            string file = Path.Combine(root, path + ".png");
            return File.Exists(file) ? Texture2D.FromFile(file) : null;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        internal static Texture2D FromFile(string file)
        {
            Texture2D t = new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(file) };
            t.LoadImage(File.ReadAllBytes(file));
            return t;
        }

        /// <summary>The renderer isn't rebuilt: the screen reads back blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToJPG()
        {
            using MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = image.Data;
            return true;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>The phone has a back and a front camera; a playing one gives a 1280x720 feed.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[]
        {
            new WebCamDevice { name = "back camera" },
            new WebCamDevice { name = "front camera", isFrontFacing = true }
        };

        public bool isPlaying;

        public WebCamTexture(string deviceName) { name = deviceName; }

        public override int width => isPlaying ? 1280 : 16;
        public override int height => isPlaying ? 720 : 16;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public enum TextAnchor { UpperCenter, MiddleLeft, MiddleCenter }

    public enum TextClipping { Overflow, Clip }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState(),
            onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap, richText;
        public TextClipping clipping;
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            normal = other.normal;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            clipping = other.clipping;
            padding = other.padding;
        }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), textField = new GUIStyle();
    }

    public static class GUI
    {
        public static int depth;
        public static Color backgroundColor;
        public static GUISkin skin = new GUISkin();

        /// <summary>True in the frame the host taps inside position.</summary>
        public static bool Button(Rect position, Texture image) => Input.guiTap is Vector2 tap && position.Contains(tap);
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>A real HTTP request, done before the constructor returns.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        public string error;
        public string text = "";

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                using HttpResponseMessage answer = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                text = answer.Content.ReadAsStringAsync().Result;
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
            Debug.Log("[www] " + (form == null ? "GET" : "POST") + " " + url + " -> " + (error ?? text));
        }
    }

    /// <summary>The phone and the game's Java plugin are not rebuilt: a call is printed and does nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) =>
            Debug.Log("[android] " + methodName + "(" + string.Join(", ", args) + ")");

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
