// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines): plain,
// but real where the game passes through it, by the rules in DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject._name : _name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject._name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull || bNull)
            {
                return (aNull || a.destroyed) && (bNull || b.destroyed);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)Cloner.CloneGameObject(go, parent);
            }
            if (original is Component comp)
            {
                GameObject clone = Cloner.CloneGameObject(comp.gameObject, parent);
                return (T)(Object)clone.components[comp.gameObject.components.IndexOf(comp)];
            }
            T copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.ScheduleDestroy(obj, Time.time + t);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.components)
            {
                if (c is T t && c && c.gameObject.activeInHierarchy)
                {
                    return t;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;
        private string _tag = "Untagged";

        /// <summary>
        /// Any int is accepted as the layer here, whereas Unity logs an error and rejects a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                if (t == typeof(RectTransform))
                {
                    transform.MakeRect();
                }
                else
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            if (register)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return _tag; }
            // Any string is stored as the tag here, whereas Unity throws when the tag has not been
            // defined in the tag manager.
            set { _tag = value; }
        }

        public bool CompareTag(string tag) { return _tag == tag; }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed)
                {
                    return false;
                }
                Transform p = transform.parent;
                return (object)p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.Refresh(this);
        }

        internal void SetActiveSilently(bool value) { _activeSelf = value; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type))
            {
                transform.MakeRect();
            }
            // RequireComponent attributes on the type are not honoured here, so no required
            // components are added alongside it, as Unity would add them.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Serialization.FillDefaults(c, 0);
            Engine.Register(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, list, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        internal virtual void OnCloned(Component source, Dictionary<Object, Object> map)
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                Engine.Refresh(go, this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && !destroyed && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;
        internal Messages messages;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts here even when the game object is inactive, whereas Unity logs
            // an error and does not start it.
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.target == this);
        }
    }

    /// <summary>
    /// The messages a behaviour answers, found by reflection on its type and bases, any access level.
    /// </summary>
    internal class Messages
    {
        private static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
        internal static readonly string[] Names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnTriggerEnter" };

        private readonly MonoBehaviour owner;
        private readonly MethodInfo[] methods;

        internal Messages(MonoBehaviour owner)
        {
            this.owner = owner;
            Type type = owner.GetType();
            if (!cache.TryGetValue(type, out methods))
            {
                methods = new MethodInfo[Names.Length];
                for (int i = 0; i < Names.Length; i++)
                {
                    methods[i] = Find(type, Names[i], i == 7 ? new[] { typeof(Collider) } : Type.EmptyTypes);
                }
                cache[type] = methods;
            }
        }

        internal static MethodInfo Find(Type type, string name, Type[] args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal bool Has(int index) { return methods[index] != null; }

        internal void Send(int index, object arg = null)
        {
            MethodInfo m = methods[index];
            if (m != null)
            {
                Engine.Call(owner, m, arg == null ? null : new[] { arg });
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        internal float resumeAt;
        internal int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(owner, "coroutine", e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            yieldFrame = Time.frameCount;
            // Only WaitForSeconds sets a resume time here; a yielded Coroutine leaves resumeAt at
            // 0, whereas Unity holds the caller until the nested coroutine has finished.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }
    }
}
