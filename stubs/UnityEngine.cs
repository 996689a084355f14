// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here. It holds only
// the members that the project's scripts call, and Engine, through which a host (the example, the
// tests) does the engine's part: it runs the frames and presses keys. Nothing is rendered, played
// or simulated: what would be heard or seen is recorded in Engine.Records and printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum KeyCode { Escape }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.0#}, {y:0.0#}, {z:0.0#})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>A live copy of a GameObject at the position, named as the engine names it.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only the original's own components are copied, and each is a shallow
            // MemberwiseClone. Child objects are not copied, unlike Unity, which copies the whole
            // hierarchy.
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            copy.transform.position = position;
            Engine.Record($"Instantiate {copy.name} at {position}");
            return copy as T;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelf = true;
        public string tag = "Untagged";

        /// <summary>A RectTransform among the types makes it the object's transform, as on UI objects.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                Attach((Component)Activator.CreateInstance(type));
            }
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool active => activeSelf;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method, private ones too, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName) => Send(methodName, new object[0]);

        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        void Send(string methodName, object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method once Time.time has passed the delay.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        internal void Call(string methodName, object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A method that is missing or takes a different number of parameters is skipped
            // silently here, while Unity's SendMessage reports an error when no receiver is found.
            if (method == null || method.GetParameters().Length != args.Length)
            {
                return;
            }
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // World position here is only the sum of the local positions up the chain, with scale
            // and rotation ignored, unlike Unity.
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Setting the parent keeps localPosition, so the world position moves, while
                // Unity's parent setter keeps the world position.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>The direct child of that name, or null.</summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class RectTransform : Transform { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetTrigger(string name) => Engine.Record($"{gameObject.name} Animator.SetTrigger {name}");
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public void WakeUp() { }
    }

    public class Collider2D : Behaviour { }

    /// <summary>A contact with another object, as the engine hands it to OnCollisionEnter2D.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;

        public void Play() => Engine.Record($"{gameObject.name} plays {clip?.name}{(mute ? " (muted)" : "")}");

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Record($"PlayClipAtPoint {clip.name}");
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// This always reports Android, whatever machine runs it, unlike Unity, which reports the
        /// platform it is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    /// <summary>Loads from the Resources folder beside the program, typed by the file's extension.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                var folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
                var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                asset = Path.GetExtension(file) switch
                {
                    ".png" => new Sprite(),
                    ".wav" => new AudioClip(),
                    ".controller" => new RuntimeAnimatorController(),
                    _ => null,
                };
                if (asset == null)
                {
                    return null;
                }
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetString(string key, string value) => saved[key] = value;
        public static int GetInt(string key) => saved.TryGetValue(key, out var value) ? (int)value : 0;
        public static string GetString(string key) => saved.TryGetValue(key, out var value) ? (string)value : "";
    }

    /// <summary>The leaderboard service is not rebuilt: a reported score is kept per board.</summary>
    public static class Social
    {
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            Engine.Record($"Social.ReportScore {score} to {board}");
            callback(true);
        }
    }

    /// <summary>The host's side of the engine: frames, keys, loaded scenes and what was recorded.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static KeyCode? keyDown;
        static KeyCode? pressed;
        public static readonly List<string> Records = new List<string>();
        public static string LoadedScene;

        public static void Record(string what)
        {
            Records.Add(what);
            Console.WriteLine("  > " + what);
        }

        /// <summary>The key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => pressed = key;

        /// <summary>One frame at the target frame rate: time moves, due Invokes run, Update is sent.</summary>
        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            keyDown = pressed;
            pressed = null;
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                due.target.Call(due.method, new object[0]);
            }
            foreach (var behaviour in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList())
            {
                behaviour.Call("Update", new object[0]);
            }
            keyDown = null;
        }

        /// <summary>Drops the live objects and records the scene asked for.</summary>
        internal static void LoadLevel(string name)
        {
            // Nothing is loaded or destroyed: objects are only dropped from the frame and Invoke
            // lists, so any references still held stay usable. Unity destroys them and builds the
            // named scene.
            objects.Clear();
            invokes.Clear();
            LoadedScene = name;
            Record("LoadLevel " + name);
        }

        /// <summary>A fresh start: no objects, time 0 at scale 1, nothing saved, recorded or reported.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            Records.Clear();
            PlayerPrefs.saved.Clear();
            Social.Scores.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            LoadedScene = null;
            keyDown = pressed = null;
        }
    }
}
