// Plain stand-in of the Unity engine: time, input, settings storage, resources, assets, audio and
// the other small engine classes the scripts call (see Engine.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = Engine.FrameTime;
        public static int frameCount;

        public static float unscaledDeltaTime
        {
            // Returns deltaTime itself, so Time.timeScale has no effect on it here. In Unity,
            // unscaledDeltaTime ignores timeScale.
            get { return deltaTime; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed 1080 by 1920, while Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode
    {
        A,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            // Always returns false in this stub. Unity returns true on the frame the key is
            // released.
            return false;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The game's data folder: the UNITY_DATA_PATH setting, else "Data" beside the program.</summary>
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static NetworkReachability internetReachability
        {
            get { return Engine.Reachability; }
        }
    }

    public static class Debug
    {
        public static readonly bool Echo = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

        public static void Log(object message)
        {
            // Messages are printed only when UNITY_LOG is "1". Unity logs every message.
            if (Echo)
            {
                Console.WriteLine(message);
            }
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>Kept in the JSON file named by the UNITY_PLAYERPREFS setting (in memory without it), written by Save and when the program quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (values == null || path != loadedFrom)
                {
                    loadedFrom = path;
                    values = path != null && File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static bool dirty;

        /// <summary>Writes what is unsaved and forgets it, so the file is read again: the end of a run.</summary>
        internal static void Reload()
        {
            Save();
            values = null;
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            dirty = true;
        }

        public static void Save()
        {
            if (loadedFrom != null && values != null && dirty)
            {
                File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
            }
            dirty = false;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            int v;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            dirty |= Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            // System.Text.Json also writes public properties. Unity's JsonUtility writes only
            // serializable fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>Text assets are the .json files under Resources beside the program; prefabs are the ones a host registered; sprites are blank placeholders.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            GameObject prefab;
            if (type.IsAssignableFrom(typeof(GameObject)) && Engine.Prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
            {
                return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = path };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        internal byte[] png;

        public int width { get; internal set; }
        public int height { get; internal set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the size from the PNG header and keeps the bytes.</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            // Only PNG data is accepted. JPG data, which Unity's LoadImage also reads, makes
            // LoadImage return false here.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return null;
            }
            Func<int, int> be = i => (data[i] << 24) | (data[i + 1] << 16) | (data[i + 2] << 8) | data[i + 3];
            return new Texture2D(be(16), be(20)) { png = data };
        }

        public byte[] EncodeToPNG()
        {
            // Returns the bytes the texture was loaded with, so a texture made by the constructor
            // gives null. Unity encodes the texture's pixels.
            return png;
        }

        /// <summary>Takes the size and bytes of a PNG; other data leaves the texture as it was.</summary>
        public bool LoadImage(byte[] data)
        {
            Texture2D read = FromPng(data);
            if (read == null)
            {
                return false;
            }
            width = read.width;
            height = read.height;
            png = data;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored and no sprite stores one, unlike Unity.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    /// <summary>Screen points and canvas points are taken as the same plane.</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
            return rect.rect.Contains(local);
        }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and gives true. Unity returns false for a parameter the mixer
            // does not expose.
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToList())
            {
                a();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A scene is the builder a host registered in Engine.Scenes; loading destroys the objects not kept by DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        public static string activeScene;

        public static void LoadScene(string name)
        {
            Engine.NextFrame.Add(() => Load(name));
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            return new SceneLoad(name);
        }

        internal static void Load(string name)
        {
            foreach (GameObject root in Engine.Roots.ToList())
            {
                if (!root.keepOnLoad)
                {
                    root.DestroyNow();
                }
            }
            activeScene = name;
            Engine.Scenes[name]();
        }

        class SceneLoad : AsyncOperation
        {
            readonly string scene;

            public SceneLoad(string scene)
            {
                this.scene = scene;
                Engine.NextFrame.Add(Tick);
            }

            void Tick()
            {
                // Progress rises by 0.3 each frame and is capped at 0.9, instead of following real
                // loading as in Unity.
                progress = Math.Min(0.9f, progress + 0.3f);
                if (progress >= 0.9f && allowSceneActivation)
                {
                    Load(scene);
                    progress = 1;
                    finished = true;
                    return;
                }
                Engine.NextFrame.Add(Tick);
            }
        }
    }
}
