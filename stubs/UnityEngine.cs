// Stand-in for the Unity engine's core (UnityEngine), which is not on these machines and is not rebuilt: objects,
// components and the frame loop with the lifecycle calls and coroutines, as far as the scripts in src/ use them.
// The host (the example or a test) builds scenes, then runs frames with Host.Frame. Its state is static.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction takes effect at once and calls no OnDisable or OnDestroy. Unity defers it to
        /// the end of the current frame and calls both on the scripts.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g && !g.destroyed)
            {
                g.transform.parent = null;
                foreach (var o in g.Tree(false).ToList())
                {
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                    Host.objects.Remove(o);
                    Host.routines.RemoveAll(r => r.owner.gameObject == o);
                }
            }
            else if (obj is Component c && !c.destroyed)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Host.routines.RemoveAll(r => r.owner == c);
            }
        }

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // This object and its children; with activeOnly, children not active themselves are left out with theirs.
        internal IEnumerable<GameObject> Tree(bool activeOnly) => transform.children
            .Where(c => !activeOnly || c.gameObject.activeSelf).SelectMany(c => c.gameObject.Tree(activeOnly)).Prepend(this);

        /// <summary>
        /// A name containing '/' is matched as a whole here. Unity reads such a name as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        // A component added while a scene is built is awoken at the next frame, after the builder has set its fields.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Serialization.Fill(component, 0);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Only active objects count, this object first.
        public T[] GetComponentsInChildren<T>() => activeInHierarchy ? Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray() : new T[0];

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was == activeInHierarchy)
                return;
            foreach (var b in Tree(true).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList())
            {
                if (!value)
                    b.StopAllCoroutines();
                b.Call(value ? "OnEnable" : "OnDisable");
            }
        }

        // Stands in for what physics, the renderer and the OS call on the scripts.
        public void SendMessage(string methodName, object value = null)
        {
            // Every script on the object is called even when the object is inactive, and a method
            // that no script has is silently skipped. Unity sends no messages to inactive objects
            // and by default logs an error when nothing receives one.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    // Positions and rotations are world values; moving a parent leaves its children where they are.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform _parent;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
                rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    b.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool Active => !destroyed && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Active)
            {
                Debug.Log("Coroutine couldn't be started because " + gameObject.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Host.routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() => Host.routines.RemoveAll(c => c.owner == this);

        // Calls the script's method of that name, private ones too, as Unity does by name.
        internal void Call(string method, object arg = null)
        {
            var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
            try
            {
                m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;

        // Runs to the next yield; null and WaitForFixedUpdate wait one frame, WaitForSeconds that much frame time.
        internal void Step()
        {
            frame = Host.frameCount;
            if (!routine.MoveNext())
                Host.routines.Remove(this);
            else
                wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForFixedUpdate
    {
    }

    public class AsyncOperation
    {
        readonly int scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        internal AsyncOperation(int scene) => this.scene = scene;

        // Climbs to 0.9 over three frames, then loads the scene at the start of the next.
        internal void Step()
        {
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.3f);
                return;
            }
            Host.loads.Remove(this);
            SceneManager.LoadScene(scene);
            progress = 1;
            isDone = true;
        }
    }

    /// <summary>
    /// The host's side of the engine: runs frames, and starts anew for each test.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<AsyncOperation> loads = new();
        internal static int frameCount;
        public static bool hasQuit { get; internal set; }

        internal static IEnumerable<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            frameCount++;
            loads.ToList().ForEach(op => op.Step());
            var scripts = Scripts();
            foreach (var b in scripts.Where(b => !b.awoken && b.Active))
            {
                b.awoken = true;
                Serialization.Fill(b, 0);
                b.Call("Awake");
                if (b.enabled && b.Active)
                    b.Call("OnEnable");
            }
            foreach (var b in scripts.Where(b => b.awoken && !b.started && b.enabled && b.Active))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in scripts.Where(b => b.started && b.enabled && b.Active))
                b.Call("Update");
            foreach (var c in routines.ToList())
                if (routines.Contains(c) && c.frame < frameCount && (c.wait -= deltaTime) <= 1e-5f)
                    c.Step();
        }

        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            loads.Clear();
            SceneManager.Clear();
            hasQuit = false;
        }
    }

    // Unity fills a script's serialized fields: public strings, lists, events and [Serializable] classes are never null.
    static class Serialization
    {
        internal static void Fill(object o, int depth)
        {
            if (depth > 7)
                return;
            foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
                if (v == null && (t == typeof(string) || list || Serializable(t)))
                    f.SetValue(o, v = t == typeof(string) ? "" : Activator.CreateInstance(t, true));
                if (v is IList items)
                    foreach (var item in items)
                        if (item != null && Serializable(item.GetType()))
                            Fill(item, depth + 1);
                if (v != null && Serializable(t))
                    Fill(v, depth + 1);
            }
        }

        static bool Serializable(Type t) => t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        // Set by the host, as the device's accelerometer would.
        public static Vector3 acceleration;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // There is no renderer: nothing is drawn.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "persistent-data");

        // A setting: the host points it at a folder of its own.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }

        public static void Quit()
        {
            // Only calls OnApplicationQuit and sets Host.hasQuit; Host.Frame still runs frames
            // afterwards. In a Unity player the application stops.
            foreach (var b in Host.Scripts().Where(b => !b.destroyed))
                b.Call("OnApplicationQuit");
            Debug.Log("Application quits");
            Host.hasQuit = true;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions fields = new() { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes and reads public properties here. Unity's JsonUtility
        /// handles only serializable fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), fields);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, fields);
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
