// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours,
// with Unity's lifecycle (Awake/OnEnable at once, Start before the first Update, OnDestroy at the
// end of the frame) and its "destroyed equals null" comparison.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        internal virtual bool IsDestroyed { get { return m_Destroyed; } }

        static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.IsDestroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aa = IsAlive(a), bb = IsAlive(b);
            if (!aa || !bb) return aa == bb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !IsAlive(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return Cloner.Clone(go, go.name + "(Clone)", null);
            }
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.Clone(c.gameObject, c.gameObject.name + "(Clone)", map);
                return map[c];
            }
            // Only game objects and components can be cloned in this stub; Unity's Instantiate
            // also copies other Object types, such as ScriptableObjects, instead of throwing.
            throw new ArgumentException("Instantiate: unsupported object " + original);
        }

        /// <summary>
        /// The delay t is ignored in this stub, so the object is queued for end-of-frame
        /// destruction at once; Unity waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (IsAlive(obj)) FrameLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_InScene;
        [NonSerialized] internal bool m_DontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_InScene = inScene;
            // Every game object in this stub gets a RectTransform, even outside a canvas; Unity
            // gives objects made with new GameObject a plain Transform.
            var t = new RectTransform();
            t.m_GameObject = this;
            m_Components.Add(t);
            if (inScene) FrameLoop.s_Roots.Add(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                var p = transform.m_Parent;
                return m_ActiveSelf && (p == null ? m_InScene : p.gameObject.activeInHierarchy);
            }
        }
        internal bool Live { get { return m_InScene && !m_Destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = Live;
            m_ActiveSelf = value;
            Lifecycle.Transition(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && m_InScene) FrameLoop.s_Behaviours.Add(mb);
            if (Live) Lifecycle.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components) if (c is T t) list.Add(t);
            foreach (var child in go.transform.m_Children) Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object, with the value when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Lifecycle.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                var ps = m.GetParameters();
                object[] args = new object[ps.Length];
                if (ps.Length == 1) args[0] = ConvertArg(value, ps[0].ParameterType);
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        static object ConvertArg(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The active object of that name anywhere in the scene, or the path below it (a leading '/' starts at a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var root in FrameLoop.s_Roots.ToArray())
            {
                var found = FindIn(root.transform, parts[0], !rooted);
                if (found == null) continue;
                if (parts.Length == 1) return found.gameObject;
                var t = found.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        static Transform FindIn(Transform t, string name, bool deep)
        {
            if (!t.gameObject.activeInHierarchy || t.gameObject.m_Destroyed) return null;
            if (t.gameObject.name == name) return t;
            if (!deep) return null;
            foreach (var c in t.m_Children)
            {
                var f = FindIn(c, name, true);
                if (f != null) return f;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        internal override bool IsDestroyed { get { return m_Destroyed || m_GameObject == null || m_GameObject.m_Destroyed; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject.Live)
                {
                    if (value) Lifecycle.Activate(mb); else Lifecycle.Deactivate(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_OnEnableCalled, m_Started;
        [NonSerialized] internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            if (c.Step()) m_Coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.m_Done = true;
            m_Coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_Coroutines) c.m_Done = true;
            m_Coroutines.Clear();
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [SerializeField] Vector3 m_LocalEulerAngles;

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }
        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        /// <summary>
        /// worldPositionStays is ignored here and nothing is recomputed; in Unity, true keeps the
        /// world position, rotation and scale by adjusting the local values.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            GameObject go = gameObject;
            bool was = go.Live;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else FrameLoop.s_Roots.Remove(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this); else if (go.m_InScene) FrameLoop.s_Roots.Add(go);
            Lifecycle.Transition(go, was);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children) if (c.gameObject.name == part && !c.gameObject.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsLastSibling() { Move(int.MaxValue); }
        public void SetAsFirstSibling() { Move(0); }

        void Move(int index)
        {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(Math.Min(index, m_Parent.m_Children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
    }

    /// <summary>Awake/OnEnable/OnDisable as objects enter and leave the live scene.</summary>
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (s_Methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (var cand in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (cand.Name == name && cand.GetParameters().Length <= 1 && !cand.IsGenericMethod) { m = cand; break; }
                }
            }
            s_Methods[(type, name)] = m;
            return m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                // A Start (or other message) written as a coroutine runs as one.
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Transition(GameObject go, bool wasLive)
        {
            bool now = go.Live;
            if (now && !wasLive) Walk(go, true);
            else if (!now && wasLive) Walk(go, false);
        }

        internal static void Walk(GameObject go, bool activate)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (activate) Activate(c); else Deactivate(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf) Walk(child.gameObject, activate);
            }
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableCalled && mb.gameObject.Live)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
            if (!mb.gameObject.Live) mb.StopAllCoroutines();
        }
    }
}
