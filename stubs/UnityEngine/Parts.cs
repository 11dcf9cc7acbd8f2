// Stand-ins for the engine parts the scripts use beside the object model: sound, particles,
// animator, sprites, meshes, saved settings, the application and screen, screen capture, the
// Android bridge and the UI. Each does its part and logs one line where a person would see or
// hear it; nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        private bool paused;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; paused = false; Debug.Log($"Audio: {name} plays"); }
        public void Stop()
        {
            if (isPlaying || paused) Debug.Log($"Audio: {name} stops");
            isPlaying = paused = false;
        }
        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false; paused = true;
            Debug.Log($"Audio: {name} paused");
        }
        public void UnPause()
        {
            if (!paused) return;
            isPlaying = true; paused = false;
            Debug.Log($"Audio: {name} resumes");
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log($"Particles: {name} at {transform.position}");
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) Debug.Log($"Animator: {this.name} {name} {value}");
            bools[name] = value;
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => Debug.Log($"Animator: {this.name} {name}");
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Mesh : Object
    {
        private Color[] vertexColors = new Color[0];
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors
        {
            get => vertexColors;
            set { vertexColors = value; Debug.Log($"Mesh {name} colours: {string.Join(", ", value)}"); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // Saved settings, kept as "key=value" lines in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Each SetInt and DeleteAll rewrites the file at once, and only ints are kept. Unity
        /// writes to disk on quit or on PlayerPrefs.Save, and also keeps floats and strings.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        private static void Write() => File.WriteAllLines(FilePath, values.Select(p => $"{p.Key}={p.Value}"));
    }

    public static class Application
    {
        /// <summary>
        /// Always false here. Unity gives true when the game runs inside the Editor.
        /// </summary>
        public static bool isEditor => false;

        // GAME_DATA_PATH names the folder; otherwise a folder of the user's.
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string path && path != ""
                ? path : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer")).FullName;

        /// <summary>
        /// Only logs the address. Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"OpenURL: {url}");
        public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 480, unlike Unity, which reports the real window or screen size.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        private readonly int width, height;
        private readonly byte[] pixels;
        /// <summary>
        /// The format and mipChain arguments are ignored: every texture holds three bytes per pixel
        /// and no mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new byte[width * height * 3];
        }
        // No renderer: the screen that is read is blank.
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    // No device: each object keeps the calls made on it, and startActivity logs the intent.
    public class AndroidJavaObject
    {
        protected readonly string className;
        private readonly object[] args;
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            // An intent's setters hand back the intent.
            return this is T self ? self : default;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
                Debug.Log($"startActivity: action={intent.Last("setAction")} type={intent.Last("setType")} extras: " +
                    string.Join("; ", intent.calls.Where(c => c.method == "putExtra").Select(c => $"{c.args[0]}={c.args[1]}")));
        }

        private object Last(string method) => calls.LastOrDefault(c => c.method == method).args?[0];
        public override string ToString() => args.Length > 0 ? string.Join(", ", args) : className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // A static field reads as its qualified name, or an object of that name.
        public T GetStatic<T>(string fieldName) =>
            (T)(typeof(T) == typeof(string) ? (object)$"{className}.{fieldName}" : new AndroidJavaObject($"{className}.{fieldName}"));

        public T CallStatic<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            return (T)(object)new AndroidJavaObject(className, args);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class Slider : Component
    {
        /// <summary>
        /// Keeps any number as is. Unity's Slider clamps value to its minValue..maxValue range,
        /// which this stub lacks.
        /// </summary>
        public float value;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();

        /// <summary>
        /// Gives this button a new event holding the same listeners. Unity's Instantiate does not
        /// copy listeners added with AddListener.
        /// </summary>
        internal override void Cloned()
        {
            UnityEvent listeners = onClick;
            onClick = new UnityEvent();
            onClick.listeners.AddRange(listeners.listeners);
        }
    }
}
