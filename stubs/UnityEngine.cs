// Stand-in for the Unity engine (UnityEngine), which these machines lack: the objects, components
// and messages the game's scripts use, and in Engine the host's own part that Unity runs: the frame
// loop, coroutines, Invoke, a simple 2D physics step and the camera's OnRenderImage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Tests true for any non-null reference here, whereas in Unity a destroyed object also
        /// tests false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Clones the original's object with its components and children, named "(Clone)" as in Unity,
        /// placed at position under parent; the clone wakes like any new object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            GameObject clone = source.Clone(parent);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(source.activeSelf);
            return original is GameObject ? (T)(object)clone : (T)(object)clone.components[source.components.IndexOf((Component)(object)original)];
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unnamed objects are called GameObject here, while Unity's parameterless constructor
        /// names them New Game Object.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Fills the component's empty serialized events, curves and arrays as Unity's serializer
        /// does; it wakes now if the object is active, else on its activation.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(component) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(AnimationCurve) || f.FieldType.IsArray))
                    f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name);
            clone.activeSelf = false;
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                Component copy = c.Copy();
                if (copy is MonoBehaviour mb)
                    mb.awoken = mb.live = mb.started = false;
                clone.Attach(copy);
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Clone(clone.transform).SetActive(child.gameObject.activeSelf);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Itself included, active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
                Collect(child, found);
        }

        internal Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>World position is the parent's position plus the local one.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                Engine.Wake(gameObject);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(c => c.owner == this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float wakeAt;

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            frame = Engine.frame;
            wakeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Resumes on the next frame, like yield return null.</summary>
    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/64 second every frame, so 64 frames make one second of game time; Unity's
        /// deltaTime is the measured length of the previous frame.
        /// </summary>
        public static float deltaTime => 1f / 64;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            // A null message throws here on ToString, while Unity logs it as Null.
            Engine.log.Add(message.ToString());
        }
    }

    /// <summary>Kept in ~/.config/unity3d/prefs, one key=value a line, written on every set.</summary>
    public static class PlayerPrefs
    {
        internal static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "prefs");
        internal static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= file != null && File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>
        /// Writes the whole file on every call, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            if (file == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// The host: what Unity does around the game's scripts. Each Frame advances Time.time by the fixed
    /// deltaTime, steps physics (sending OnTriggerEnter2D), sends Start and Update, runs the tweens,
    /// resumes coroutines, fires Invokes and renders the main camera through OnRenderImage.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        internal static int frame;
        public static List<string> log = new List<string>();
        public static RenderTexture screen = new RenderTexture();

        /// <summary>Empties the scene, time, log and PlayerPrefs, which then stay in memory only.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            touching.Clear();
            log.Clear();
            frame = 0;
            Time.time = 0;
            PlayerPrefs.file = null;
            PlayerPrefs.prefs = null;
            LeanTween.reset();
        }

        /// <summary>Sets a field, private [SerializeField] ones too, as Unity's serializer would.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>Runs frames for up to seconds, stopping early once until holds; says whether it does.</summary>
        public static bool Run(float seconds, Func<bool> until = null)
        {
            for (float end = Time.time + seconds; Time.time < end && until?.Invoke() != true;)
                Frame();
            return until?.Invoke() ?? true;
        }

        public static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            // Physics steps once per frame and no FixedUpdate is ever sent, unlike Unity's
            // separate fixed-timestep loop.
            Physics();
            foreach (MonoBehaviour mb in All<MonoBehaviour>().Where(mb => !mb.started))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in All<MonoBehaviour>().Where(mb => mb.live && mb.started))
                Send(mb, "Update");
            LeanTween.update();
            foreach (Coroutine c in routines.ToArray())
                if (routines.Contains(c) && frame > c.frame && Time.time >= c.wakeAt)
                    c.Resume();
            foreach (var call in invokes.Where(i => Time.time >= i.at).ToArray())
            {
                invokes.Remove(call);
                Send(call.target, call.method);
            }
            if (Camera.main)
                SendToObject(Camera.main.gameObject, "OnRenderImage", new RenderTexture(), screen);
        }

        internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        /// <summary>Awake (once) and OnEnable for what became active under go; coroutines of what went inactive stop.</summary>
        internal static void Wake(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !mb.live)
                {
                    mb.live = true;
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Send(mb, "Awake");
                    }
                    Send(mb, "OnEnable");
                }
                else if (!active && mb.live)
                {
                    // Going inactive stops the coroutines but sends no OnDisable, which Unity
                    // would call.
                    mb.live = false;
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        static void Send(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        static void SendToObject(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                Send(mb, method, args);
        }

        /// <summary>
        /// Dynamic bodies fall under gravity, take their forces and move by their velocity; static ones
        /// stay put. Box colliders, one a trigger and one with a body, send OnTriggerEnter2D to
        /// both objects on the first frame they overlap.
        /// </summary>
        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D rb in All<Rigidbody2D>())
            {
                if (rb.bodyType == RigidbodyType2D.Static)
                    rb.velocity = Vector2.zero;
                else
                    rb.velocity += (new Vector2(0, -9.81f) + rb.force) * dt;
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            List<BoxCollider2D> colliders = All<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Vector3 gap = a.transform.position - b.transform.position;
                    // Pairs without a trigger are skipped, so two solid colliders pass through
                    // each other here instead of colliding as in Unity's physics.
                    if (!(a.isTrigger || b.isTrigger) || !(a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                        || Mathf.Abs(gap.x) >= (a.size.x + b.size.x) / 2 || Mathf.Abs(gap.y) >= (a.size.y + b.size.y) / 2)
                        continue;
                    now.Add((a, b));
                    // No OnTriggerStay2D or OnTriggerExit2D is sent; the set only keeps a lasting
                    // overlap from counting as a new entry.
                    if (touching.Contains((a, b)))
                        continue;
                    SendToObject(a.gameObject, "OnTriggerEnter2D", b);
                    SendToObject(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}
