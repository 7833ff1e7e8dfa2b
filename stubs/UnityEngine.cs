// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's
// scripts call, run on simulated frames of 1/30 s that host/ steps. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop: objects, messages, invokes, coroutines, tweens and scene loads.</summary>
    public static class Engine
    {
        public static int Frame;
        public static double Now { get { return Frame / 30.0; } }
        public static List<GameObject> Objects = new List<GameObject>();
        public static Dictionary<string, System.Action> Scenes = new Dictionary<string, System.Action>();
        /// <summary>Tween steps, run once a frame; a step that returns false is done.</summary>
        public static List<System.Func<bool>> Tweens = new List<System.Func<bool>>();
        public static bool EscapePressed, Quit;
        internal static string Loaded, Pending;
        internal static HashSet<GameObject> Kept = new HashSet<GameObject>();
        static List<Job> Jobs = new List<Job>();
        static Dictionary<(System.Type, string), MethodInfo> Methods = new Dictionary<(System.Type, string), MethodInfo>();

        class Job
        {
            public MonoBehaviour Owner;
            public string Name;
            public IEnumerator Routine;
            public double At, Repeat = -1;
            public bool EndOfFrame;
        }

        public static void Reset()
        {
            Frame = 0;
            Objects.Clear(); Scenes.Clear(); Tweens.Clear(); Kept.Clear(); Jobs.Clear();
            EscapePressed = Quit = false;
            Loaded = Pending = null;
        }

        /// <summary>Swaps the scene: every object not kept goes, with its invokes and coroutines.</summary>
        public static void Load(string scene)
        {
            // Dropped objects are only taken off the list, with no OnDisable or OnDestroy, unlike
            // Unity.
            Objects.RemoveAll(o => !Kept.Contains(o));
            Jobs.RemoveAll(j => !Kept.Contains(j.Owner.gameObject));
            Tweens.Clear();
            Loaded = scene;
            // A scene name missing from Scenes throws KeyNotFoundException here, whereas Unity
            // logs an error and loads nothing.
            Scenes[scene]();
        }

        public static void Step()
        {
            Frame++;
            // Only OnEnable, Start and Update are called, and OnEnable comes on the next step
            // after an object turns on; Unity also sends Awake, LateUpdate, OnDisable and
            // OnDestroy, and calls OnEnable inside SetActive(true) itself.
            foreach (GameObject o in Objects.ToList())
            {
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
                {
                    if (!o.activeInHierarchy || !b.enabled)
                    {
                        b.wasEnabled = false;
                        continue;
                    }
                    if (!b.wasEnabled)
                    {
                        b.wasEnabled = true;
                        Call(b, "OnEnable", null);
                    }
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start", null);
                    }
                    Call(b, "Update", null);
                }
            }
            foreach (Job j in Jobs.Where(j => !j.EndOfFrame && j.At <= Now + 1e-4).ToList())
            {
                if (j.Routine != null)
                    Advance(j);
                else if (Jobs.Contains(j))
                {
                    if (j.Repeat < 0)
                        Jobs.Remove(j);
                    else
                        j.At += j.Repeat;
                    Call(j.Owner, j.Name, null);
                }
            }
            foreach (Job j in Jobs.Where(j => j.EndOfFrame).ToList())
                Advance(j);
            Tweens.RemoveAll(t => !t());
            EscapePressed = false;
            if (Pending != null)
            {
                string scene = Pending;
                Pending = null;
                Load(scene);
            }
        }

        /// <summary>Calls a method by name with its one argument or none; an IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour owner, string name, object value)
        {
            MethodInfo m;
            if (!Methods.TryGetValue((owner.GetType(), name), out m))
                Methods[(owner.GetType(), name)] = m = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            object result = m.Invoke(owner, m.GetParameters().Length == 1 ? new[] { value } : null);
            if (result is IEnumerator)
                Advance(new Job { Owner = owner, Routine = (IEnumerator)result });
        }

        internal static void Schedule(MonoBehaviour owner, string name, double delay, double repeat)
        {
            Jobs.Add(new Job { Owner = owner, Name = name, At = Now + delay, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            Jobs.RemoveAll(j => j.Owner == owner && j.Routine == null && j.Name == name);
        }

        internal static bool IsScheduled(MonoBehaviour owner, string name)
        {
            return Jobs.Exists(j => j.Owner == owner && j.Routine == null && j.Name == name);
        }

        static void Advance(Job j)
        {
            Jobs.Remove(j);
            if (!j.Routine.MoveNext())
                return;
            WaitForSeconds wait = j.Routine.Current as WaitForSeconds;
            j.EndOfFrame = j.Routine.Current is WaitForEndOfFrame;
            // Anything but a wait resumes next frame, even when it yields before this frame's jobs run.
            j.At = Now + (wait != null ? wait.seconds : 1e-3);
            Jobs.Add(j);
        }
    }

    public class Object
    {
        public static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            // Only this one object is kept, so its children are still removed on the next Load,
            // whereas Unity keeps the whole hierarchy under a root object.
            Engine.Kept.Add(c != null ? c.gameObject : (GameObject)target);
        }

        /// <summary>Frees a texture; those of the renderer stand-in hold nothing.</summary>
        public static void Destroy(Object obj) { }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public void SendMessage(string methodName, object value)
        {
            // A name that no behaviour has is ignored silently; Unity's SendMessage logs an error
            // by default when nothing receives it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, wasEnabled;
        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.Cancel(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsScheduled(this, methodName); }
        public void StartCoroutine(string methodName, object value = null) { Engine.Call(this, methodName, value); }
    }

    /// <summary>Position without rotation: the parent's position plus the parent's scale times localPosition.</summary>
    public class Transform : Component
    {
        /// <summary>
        /// Setting parent keeps localPosition, so the world position shifts with the new parent;
        /// Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parent.position, scale = parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.Loaded; } }
        /// <summary>The new scene comes at the end of this frame.</summary>
        public static void LoadLevel(string name) { Engine.Pending = name; }
        /// <summary>
        /// Prints the link instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.Quit = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>
        /// Only Escape is known, and it reads true only for the one step after Host sets it,
        /// whereas Unity reports any key for the frame it was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Engine.EscapePressed; }
    }

    /// <summary>Saved values, kept in a text file (one "key TAB value" a line) that is written on each set.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void Open(string file)
        {
            path = file;
            values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.ContainsKey(key) ? values[key] : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        static void Set(string key, string value)
        {
            // Each set rewrites the whole file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints the clip's name; no sound plays, and volumeScale is ignored.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { System.Console.WriteLine("Sound: " + clip.name); }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : System.Attribute { }

    /// <summary>A camera of the renderer stand-in: it draws nothing.</summary>
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public static Camera main { get { return Engine.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
        public void Render() { }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 size, where Unity reports the real screen or window.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public enum TextureFormat { RGB24 }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        /// <summary>
        /// Copies nothing, while Unity reads the given rectangle from the active RenderTexture or
        /// screen into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply(bool updateMipmaps) { }
    }
}
