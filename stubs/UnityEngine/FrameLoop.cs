// Stand-in for the Unity engine (UnityEngine): the frame loop that the host runs (one call, one
// frame), time, coroutines and Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: runs frames, sends pause, and loads a new scene.</summary>
    public static class FrameLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_ToDestroy = new List<Object>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>The scene's root objects, in order.</summary>
        public static IList<GameObject> Roots { get { return s_Roots.AsReadOnly(); } }

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, then the frame's destroys.</summary>
        public static void Run(float deltaTime)
        {
            Time.Advance(deltaTime);
            var behaviours = s_Behaviours.ToArray();
            foreach (var mb in behaviours)
            {
                if (!mb.m_Started && Runs(mb))
                {
                    mb.m_Started = true;
                    Lifecycle.Call(mb, "Start");
                }
            }
            // A frame here calls only Start and Update. Unity's FixedUpdate and LateUpdate are
            // never called.
            foreach (var mb in behaviours)
            {
                if (mb.m_Started && Runs(mb)) Lifecycle.Call(mb, "Update");
            }
            foreach (var mb in behaviours)
            {
                if (mb.m_Destroyed || !mb.gameObject.Live) continue;
                foreach (var c in mb.m_Coroutines.ToArray())
                {
                    if (!c.Step()) mb.m_Coroutines.Remove(c);
                }
            }
            FlushDestroyed();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.gameObject.Live; }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.gameObject.Live) Lifecycle.Call(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>As loading a new scene: every root object but those kept by DontDestroyOnLoad is destroyed now.</summary>
        public static void LoadNewScene()
        {
            foreach (var go in s_Roots.ToArray()) if (!go.m_DontDestroy) DestroyNow(go);
            s_ToDestroy.Clear();
            QuitRequested = false;
        }

        internal static void QueueDestroy(Object obj) { if (!s_ToDestroy.Contains(obj)) s_ToDestroy.Add(obj); }

        static void FlushDestroyed()
        {
            var list = s_ToDestroy.ToArray();
            s_ToDestroy.Clear();
            foreach (var o in list) if (!o.IsDestroyed) DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                if (go.Live) Lifecycle.Walk(go, false);
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                s_Roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                Lifecycle.Deactivate(c);
                c.gameObject.m_Components.Remove(c);
                Kill(c);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.m_Components.ToArray()) Kill(c);
            go.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.m_Awoken && !mb.m_Destroyed) Lifecycle.Call(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            // realtimeSinceStartup adds the host's unscaled frame length instead of reading the
            // clock as Unity does, so it moves only when a frame runs.
            realtimeSinceStartup += dt;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Func<bool> m_Ready;
        internal bool m_Done;

        internal Coroutine(IEnumerator routine) { m_Stack.Push(routine); }

        /// <summary>Runs until the next wait; false once finished.</summary>
        internal bool Step()
        {
            while (!m_Done && m_Stack.Count > 0)
            {
                if (m_Ready != null)
                {
                    if (!m_Ready()) return true;
                    m_Ready = null;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!moved) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Ready = Wait(y);
                return true;
            }
            m_Done = true;
            return false;
        }

        static Func<bool> Wait(object y)
        {
            if (y is WaitForSeconds w)
            {
                float end = Time.time + w.m_Seconds;
                return () => Time.time >= end;
            }
            if (y is AsyncOperation op) return () => op.isDone;
            if (y is Coroutine c) return () => c.m_Done;
            int frame = Time.frameCount;
            return () => Time.frameCount > frame;
        }
    }

    /// <summary>Instantiate: copies a hierarchy with its serialized fields, references inside it remapped.</summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject src, string name, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            GameObject dst = CopyTree(src, map);
            dst.name = name;
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            FrameLoop.s_Roots.Add(dst);
            foreach (var o in map.Values)
            {
                if (o is MonoBehaviour mb) FrameLoop.s_Behaviours.Add(mb);
            }
            Lifecycle.Transition(dst, false);
            return dst;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, false);
            dst.m_InScene = true;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = dst;
            map[src.transform] = dst.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                var c = (Component)Activator.CreateInstance(src.m_Components[i].GetType(), true);
                c.m_GameObject = dst;
                dst.m_Components.Add(c);
                map[src.m_Components[i]] = c;
            }
            foreach (var child in src.transform.m_Children)
            {
                var copy = CopyTree(child.gameObject, map);
                copy.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(copy.transform);
            }
            return dst;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return o != null && map.TryGetValue(o, out var m) ? m : value;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values, such as instances of plain serializable classes, are shared
            // between the original and the copy, where Unity's Instantiate copies them deeply.
            return value;
        }
    }
}
