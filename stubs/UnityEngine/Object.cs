// Stand-in for the Unity engine's object model: Object (with Unity's "destroyed equals null"),
// GameObject, Component, Behaviour and MonoBehaviour with the life cycle in Unity's order,
// coroutines and Invoke, Instantiate as a deep copy of the tree with inner references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        internal string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, null, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }
        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// Only components are searched, so asking for typeof(GameObject) finds nothing in this
        /// stub, whereas Unity returns the active game objects themselves.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = EngineHost.AllGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToList();
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;
        Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = types.Any(t => typeof(RectTransform).IsAssignableFrom(t) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t));
            SetTransform(rect ? new RectTransform() : new Transform());
            EngineHost.AddRoot(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(bool raw) { }

        internal void SetTransform(Transform t)
        {
            t.gameObject = this;
            _transform = t;
            components.Insert(0, t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy =>
            active && !destroyed && (_transform.parent == null ? !isAsset : _transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is compared as it is here, whereas Unity reports an error when the tag has
        /// not been defined in the project.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) Lifecycle.Activate(this);
            else if (was && !now) Lifecycle.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !(_transform is RectTransform))
                RectTransform.Convert(this);
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.type) == null && !typeof(Transform).IsAssignableFrom(r.type)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !EngineHost.Loading) Lifecycle.Activate(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        /// <summary>
        /// Inactive parents are searched too in this stub, whereas Unity's overload without
        /// includeInactive returns only components on active game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in _transform.children.ToList())
                foreach (GameObject g in child.gameObject.Descendants(includeInactive)) yield return g;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Lifecycle.Deactivate(this);
            MarkDestroyed();
            if (_transform.parent != null) _transform.parent.children.Remove(_transform);
            else EngineHost.RemoveRoot(this);
        }

        void MarkDestroyed()
        {
            foreach (Transform child in _transform.children.ToList()) child.gameObject.MarkDestroyed();
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken) Lifecycle.Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            destroyed = true;
        }

        public static GameObject Find(string name)
        {
            IEnumerable<GameObject> active = EngineHost.AllGameObjects().Where(g => g.activeInHierarchy);
            if (!name.Contains('/')) return active.FirstOrDefault(g => g.name == name);
            string path = name.TrimStart('/');
            return active.FirstOrDefault(g => PathOf(g) == path || (!name.StartsWith("/") && PathOf(g).EndsWith("/" + path)));
        }
        internal static string PathOf(GameObject g) =>
            g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string t) => go.tag == t;
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform takes down its whole game object here, whereas Unity refuses
            // to destroy a Transform and logs an error telling the caller to destroy the game
            // object instead.
            if (this is Transform) { go.DestroyNow(); return; }
            if (this is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && go.activeInHierarchy) Lifecycle.Call(mb, "OnDisable");
                Lifecycle.Call(mb, "OnDestroy");
            }
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy && !destroyed)
                    Lifecycle.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => m_Enabled && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public static void print(object message) => Debug.Log(message);
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, Time.time + time);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    /// <summary>Calls the life-cycle messages by name, as Unity does, on any method of that name.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            object[] a = m.GetParameters().Length == args.Length ? args : new object[m.GetParameters().Length];
            try
            {
                object result = m.Invoke(mb, a);
                if (result is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                Activate(c);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                EngineHost.behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                {
                    Call(mb, "OnDisable");
                    // Coroutines stop only for behaviours that are enabled, so coroutines started
                    // by a behaviour that was later disabled keep running after its game object is
                    // deactivated. Unity stops every coroutine of the game object when it is
                    // deactivated.
                    Coroutines.Stop(mb, _ => true);
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return c;
            }
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(c => c.owner == owner && which(c)).ToList()) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                more = false;
            }
            if (!more || c.owner.destroyed) { Finish(c); return; }
            object y = c.routine.Current;
            if (y is IEnumerator nested) y = Start(c.owner, nested);
            c.waitingOn = y;
            c.yieldFrame = Time.frameCount;
            if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
        }

        /// <summary>Resumes every coroutine whose wait, of the given kinds, is over.</summary>
        internal static void Resume(Func<object, bool> phase)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done || !running.Contains(c) || !phase(c.waitingOn) || c.owner.destroyed) continue;
                object w = c.waitingOn;
                bool ready = w switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeTime - 1e-5f,
                    Coroutine inner => inner.done,
                    AsyncOperation op => op.isDone,
                    WWW www => www.isDone,
                    _ => Time.frameCount > c.yieldFrame || w is WaitForEndOfFrame || w is WaitForFixedUpdate
                };
                if (ready) Step(c);
            }
        }
    }
}
