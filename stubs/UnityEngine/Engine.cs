// Stand-in for the Unity engine: time, input, levels, camera, physics, renderers, audio, prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>Host only: false keeps the console quiet.</summary>
        public static bool Enabled = true;
        public static void Log(object message) { if (Enabled) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (Enabled) Console.WriteLine("Warning: " + message); }
    }

    /// <summary>Kept in memory for the life of the process, as the device would keep it.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Save writes nothing here, whereas Unity writes the preferences to disk.
        /// </summary>
        public static void Save() { }
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return values.ContainsKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        private static bool mouseDown, mouseUp, mouseHeld;
        private static KeyCode keyDown;
        private static bool nextDown, nextUp, nextHeld;
        private static KeyCode nextKey;
        private static Vector3 nextPosition;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        /// <summary>
        /// Only button 0 ever reports here. Unity also tracks the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        /// <summary>Host only: the pointer and key state of the next frame.</summary>
        public static void Feed(Vector3 position, bool down, bool held, bool up, KeyCode key = KeyCode.None)
        {
            nextPosition = position;
            nextDown = down;
            nextHeld = held;
            nextUp = up;
            nextKey = key;
        }

        internal static void BeginFrame()
        {
            mousePosition = nextPosition;
            mouseDown = nextDown;
            mouseHeld = nextHeld;
            mouseUp = nextUp;
            keyDown = nextKey;
            nextDown = nextHeld = nextUp = false;
            nextKey = KeyCode.None;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 here. Unity reports the real window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Application
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pendingLevel;

        public static string loadedLevelName { get; private set; }

        /// <summary>Loads at the end of the frame: what is not DontDestroyOnLoad goes, the level's builder runs.</summary>
        public static void LoadLevel(string name)
        {
            // An unknown level name throws here. Unity logs an error instead.
            if (!builders.ContainsKey(name)) throw new ArgumentException("No level named " + name);
            pendingLevel = name;
        }

        /// <summary>Host only: the builder that creates a level's objects, as its scene would.</summary>
        public static void RegisterLevel(string name, Action builder) { builders[name] = builder; }

        /// <summary>Host only: runs one frame: Start, Update, coroutines, then a pending level load.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Input.BeginFrame();
            foreach (MonoBehaviour mb in Runtime.Behaviours())
            {
                if (mb.isLive && !mb.started) { mb.started = true; Runtime.Send(mb, "Start"); }
            }
            foreach (MonoBehaviour mb in Runtime.Behaviours())
            {
                if (mb.isLive && mb.started) Runtime.Send(mb, "Update");
            }
            foreach (Coroutine c in Runtime.Coroutines.ToArray())
            {
                if (!c.Done) c.Tick();
            }
            if (pendingLevel != null) Load();
        }

        private static void Load()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in Runtime.All.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
            {
                Object.Destroy(go);
            }
            loadedLevelName = name;
            Runtime.Loading = true;
            try { builders[name](); }
            finally { Runtime.Loading = false; }
            foreach (GameObject go in Runtime.All.Where(g => g.transform.parent == null).ToArray()) Runtime.Refresh(go);
        }

        /// <summary>Sends OnApplicationQuit, then ends every object, as closing the game does.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Runtime.Behaviours()) if (mb.isAwake) Runtime.Send(mb, "OnApplicationQuit");
            // Unity's Quit closes the player. This one destroys the root objects, clears
            // coroutines and resets the level and time scale, and the process keeps running.
            foreach (GameObject go in Runtime.All.Where(g => g.transform.parent == null).Reverse().ToArray()) Object.Destroy(go);
            Runtime.Coroutines.Clear();
            pendingLevel = null;
            loadedLevelName = null;
            Time.timeScale = 1f;
        }
    }

    /// <summary>An orthographic camera looking along +z, unrotated.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (viewport.x - 0.5f) * 2f * orthographicSize * aspect,
                p.y + (viewport.y - 0.5f) * 2f * orthographicSize, p.z + viewport.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3(((world.x - p.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((world.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height, world.z - p.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, 0));
            return new Ray(origin, Vector3.forward);
        }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 world = Vector3.Scale(s, size);
                return new Bounds(transform.position + Vector3.Scale(s, center),
                    new Vector3(Math.Abs(world.x), Math.Abs(world.y), Math.Abs(world.z)));
            }
        }
    }

    public static class Physics
    {
        /// <summary>The nearest hit among the active, enabled box colliders.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject go in Runtime.All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider c in go.components.OfType<BoxCollider>())
                {
                    float distance;
                    if (!c.enabled || !c.bounds.IntersectRay(ray, out distance) || distance >= best) continue;
                    best = distance;
                    hit.collider = c;
                    hit.point = ray.origin + ray.direction * distance;
                }
            }
            return hit.collider != null;
        }
    }

    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Sprites are made with a public constructor and a 1 by 1 size here. Unity's Sprite has no
        /// public constructor and is made with Sprite.Create.
        /// </summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, sprite ? (Vector3)sprite.size : Vector3.zero)); }
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public FontStyle fontStyle;
        public float characterSize = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        /// <summary>The only trace of sound: every clip PlayOneShot was asked to play.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) { Played.Add(clip); }
    }
}
