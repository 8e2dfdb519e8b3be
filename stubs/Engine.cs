// Stand-in for the Unity engine's object model and player loop (UnityEngine): game objects,
// components, the life cycle, frames and clocks, Invoke and coroutines, scene loading. It is not
// Unity: it does what DESIGN.md lists, as far as the game's scripts can tell the difference.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Player.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; a component passed here is left in place, whereas
            // Unity's Destroy removes that component.
            if (obj is GameObject go) Player.destroyQueue.Add(go);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Player.objects.ToList())
                if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when a tag that is not defined in
        /// its tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Player.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Player.SetActive(this, value);

        public bool CompareTag(string value) => tag == value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) Player.Wake(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (!activeInHierarchy) return found.ToArray();
            found.AddRange(components.OfType<T>());
            foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Player.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public bool CompareTag(string value) => owner.tag == value;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        [NonSerialized] internal bool awoken, started, live;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Player.Wake(this); else Player.Sleep(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, due = Time.time + time, order = Player.sequence++ });
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Player.Method(GetType(), methodName);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return Player.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Player.Stop(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(string methodName) => Player.Stop(c => c.owner == this && c.name == methodName);
        public void StopAllCoroutines() => Player.Stop(c => c.owner == this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done, realtime;
        internal double resumeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local, euler;

        /// <summary>
        /// A child's position is only its parent's position plus the offset; unlike in Unity, the
        /// parent's rotation and scale are not applied.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>
        /// Unlike Unity, localEulerAngles and localRotation return the world values, and forward
        /// uses yaw alone, so pitch and roll never tilt it.
        /// </summary>
        public Vector3 eulerAngles { get => euler; set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(euler.x, euler.y, euler.z); set => eulerAngles = value.eulerAngles; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }

        /// <summary>The way the object faces on the ground plane (its yaw).</summary>
        public Vector3 forward => new Vector3((float)Math.Sin(euler.y * Math.PI / 180), 0, (float)Math.Cos(euler.y * Math.PI / 180));

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform GetChild(int index) => children[index];

        public void LookAt(Vector3 target)
        {
            var d = target - position;
            var flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles = euler + new Vector3(xAngle, yAngle, zAngle);

        static float Wrap(float degrees)
        {
            var d = degrees % 360f;
            d = d < 0 ? d + 360f : d;
            return d >= 360f ? 0 : d;
        }
    }

    /// <summary>
    /// The player: the scene registry, the objects of the loaded scene and the frame loop. Not a
    /// Unity type; host/ drives it.
    /// </summary>
    public static class Player
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public long order; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> running = new List<Behaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static long sequence;
        internal static string pendingScene;
        static bool building;
        static double physicsClock;

        public static TextWriter Out = TextWriter.Null, Err = TextWriter.Null, Log = TextWriter.Null;
        public static bool Quit { get; internal set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Starts a new run: clocks, input and settings as at launch, prefs read from the folder.</summary>
        public static void Reset(string folder)
        {
            Clear();
            scenes.Clear();
            Quit = false;
            Time.Reset();
            Input.held.Clear();
            Input.down.Clear();
            Input.previous.Clear();
            AudioListener.pause = false;
            QualitySettings.vSyncCount = 1;
            Application.targetFrameRate = -1;
            Random.generator = new System.Random(1);
            PlayerPrefs.Load(Path.Combine(folder, "playerprefs.txt"));
        }

        public static void Register(string name, Action build) => scenes[name] = build;

        static void Clear()
        {
            foreach (var go in objects) go.destroyed = true;
            objects.Clear();
            running.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Physics.touching.Clear();
            GUI.drawn.Clear();
            pendingScene = null;
        }

        /// <summary>Replaces the loaded scene: builds it, then wakes its objects in creation order.</summary>
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Err.WriteLine($"[error] Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Clear();
            building = true;
            try { build(); }
            finally { building = false; }
            Out.WriteLine($"[scene] {name}");
            foreach (var go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var b in go.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        /// <summary>One frame of 1/60 s of unscaled time, in the order DESIGN.md gives.</summary>
        public static void Frame()
        {
            // Every frame is exactly 1/60 s long, while in Unity a frame's deltaTime is the
            // measured time since the last frame.
            Time.Advance(1.0 / 60);
            Input.NextFrame();
            foreach (var b in running.ToList())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            physicsClock += Time.deltaTime;
            while (physicsClock >= Time.fixedDeltaTime - 1e-9)
            {
                physicsClock -= Time.fixedDeltaTime;
                Physics.Step();
            }
            Each("Update");
            RunInvokes();
            foreach (var c in coroutines.ToList())
                if (!c.done && (c.realtime ? Time.realtime >= c.resumeAt : c.resumeAt >= 0 ? Time.clock >= c.resumeAt : Time.frameCount > c.frame))
                    Step(c);
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            GUI.drawn.Clear();
            Each("OnGUI");
            foreach (var go in destroyQueue.ToList()) Remove(go);
            destroyQueue.Clear();
            // Prefs are written every frame here; Unity by default writes them when the
            // application quits or Save is called.
            PlayerPrefs.Save();
            if (pendingScene != null) Load(pendingScene);
        }

        static void Each(string message)
        {
            foreach (var b in running.ToList())
                if (b.live && b.started) Send(b, message);
        }

        static void RunInvokes()
        {
            while (true)
            {
                var next = invokes.Where(i => i.due <= Time.clock + 1e-9).OrderBy(i => i.due).ThenBy(i => i.order).FirstOrDefault();
                if (next == null) return;
                invokes.Remove(next);
                if (next.owner.gameObject.destroyed) continue;
                if (Method(next.owner.GetType(), next.method) == null)
                    Err.WriteLine($"[error] Trying to Invoke method: {next.owner.GetType().Name}.{next.method} couldn't be called.");
                else Send(next.owner, next.method);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message if the behaviour has it; an exception is printed and the frame goes on.</summary>
        internal static void Send(Behaviour b, string message, object arg = null)
        {
            var method = Method(b.GetType(), message);
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Error(e.InnerException, b.GetType().Name + "." + message); }
        }

        public static void Error(Exception e, string where)
        {
            Err.WriteLine($"[error] {e.GetType().Name}: {e.Message} ({where})");
        }

        internal static void Wake(Behaviour b)
        {
            if (building) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                running.Add(b);
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            running.Remove(b);
            Send(b, "OnDisable");
        }

        static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void SetActive(GameObject go, bool value)
        {
            var tree = Tree(go).ToList();
            var before = tree.Select(o => o.activeInHierarchy).ToList();
            go.active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (var b in tree[i].components.OfType<Behaviour>().ToList())
                {
                    if (value) Wake(b);
                    else
                    {
                        Sleep(b);
                        Stop(c => c.owner == b);
                    }
                }
            }
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) SetActive(go, false);
            go.transform.parent = null;
            foreach (var o in Tree(go).ToList())
            {
                o.destroyed = true;
                objects.Remove(o);
                invokes.RemoveAll(i => i.owner.gameObject == o);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Err.WriteLine($"[error] Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Error(e, c.owner.GetType().Name + " coroutine");
                return;
            }
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            c.frame = Time.frameCount;
            // Any yielded value other than the two waits resumes on the next frame, so yielding a
            // Coroutine does not wait for it to finish, as it does in Unity.
            c.resumeAt = c.routine.Current switch
            {
                WaitForSeconds w => Time.clock + w.seconds,
                WaitForSecondsRealtime r => Time.realtime + r.seconds,
                _ => -1,
            };
        }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines)
                if (which(c)) c.done = true;
        }

        /// <summary>
        /// Instantiate: copies the hierarchy, the engine components whole and the scripts' serialized
        /// fields (public or [SerializeField]), pointing references inside the copy at the copy.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var root = Copy(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (root.activeInHierarchy)
                foreach (var go in Tree(root).ToList())
                    if (go.activeInHierarchy)
                        foreach (var b in go.components.OfType<Behaviour>().ToList()) Wake(b);
            return root;
        }

        static GameObject Copy(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, active = from.active };
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.parent = parent;
            to.transform.position = from.transform.position;
            to.transform.eulerAngles = from.transform.eulerAngles;
            foreach (var c in from.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = to;
                to.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in from.transform.children) Copy(child.gameObject, to.transform, map);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            var engine = from.GetType().Assembly == typeof(Player).Assembly;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && t.Assembly == from.GetType().Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
                // Dictionaries are copied into the clone here; Unity does not serialize dictionary
                // fields, so its clones do not take their contents.
                case IDictionary d:
                    return Activator.CreateInstance(value.GetType(), d);
                default: return value;
            }
        }
    }
}
