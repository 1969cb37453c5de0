// Stand-in for the engine's player loop: the scene's objects, messages found by name as the
// engine finds them, copies made by Instantiate, coroutines, the frame and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static string s_PendingLevel;
        internal static event Action Resetting;

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.m_Children.ToList().SelectMany(t => Subtree(t.gameObject)));

        internal static IEnumerable<Component> ActiveComponents() =>
            s_Objects.Where(g => !g.m_Destroyed && g.activeInHierarchy).SelectMany(g => g.m_Components.ToList()).Where(c => !c.m_Destroyed);

        /// <summary>The most derived declaration of a message wins, whatever its visibility.</summary>
        static MethodInfo Message(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return s_Messages[(type, name)] = found;
        }

        internal static bool Invoke(Component c, string name, object arg = null)
        {
            var m = Message(c.GetType(), name);
            if (m == null || c.m_Destroyed) return false;
            object result;
            // An exception from a message escapes to the caller of Frame here; Unity logs it and
            // goes on with the other scripts.
            try
            {
                result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg) =>
            go.activeInHierarchy && go.m_Components.OfType<MonoBehaviour>().ToList().Aggregate(false, (any, c) => Invoke(c, name, arg) | any);

        internal static bool Broadcast(GameObject go, string name, object arg) =>
            Subtree(go).Where(g => g.activeInHierarchy).ToList().Aggregate(false, (any, g) => Send(g, name, arg) | any);

        /// <summary>Awake once when first active, then OnEnable or OnDisable as the component is switched on or off.</summary>
        internal static void Refresh(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken && c.gameObject.activeInHierarchy)
            {
                c.m_Awoken = true;
                Invoke(c, "Awake");
            }
            var on = c.gameObject.activeInHierarchy && c.SwitchedOn && !c.m_Destroyed;
            if (on == c.m_On) return;
            c.m_On = on;
            if (on)
            {
                c.EngineEnabled();
                Invoke(c, "OnEnable");
                return;
            }
            Invoke(c, "OnDisable");
            c.EngineDisabled();
            if (c is MonoBehaviour mb && !c.gameObject.activeInHierarchy) mb.StopAllCoroutines();
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.m_Components.ToList()) Refresh(c);
            foreach (var child in go.transform.m_Children.ToList()) Refresh(child.gameObject);
        }

        /// <summary>
        /// Each component is made anew, then only its serialised fields are copied; references into
        /// the copied hierarchy point at the copies.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = Copy(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (root.activeInHierarchy) Refresh(root);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_Active = source.m_Active, tag = source.tag };
            map[source] = go;
            go.m_Components.Clear();
            foreach (var c in source.m_Components) map[c] = Attach(go, c.GetType());
            go.m_Transform = (Transform)map[source.transform];
            foreach (var child in source.transform.m_Children)
            {
                var t = Copy(child.gameObject, map).transform;
                t.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(t);
            }
            return go;
        }

        static readonly object Skip = new object();

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var v = CopyValue(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate) return Skip;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (var i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) r.Add(CopyValue(x, map));
                return r;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return Skip;
            var s = Activator.CreateInstance(t, true);
            CopyFields(v, s, t, map);
            return s;
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
            ActiveComponents().OfType<MonoBehaviour>().Where(which).ToList();

        /// <summary>Start for the new, then Update, coroutines and LateUpdate, then the frame's destroys and level load.</summary>
        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            for (var start = Behaviours(b => b.m_On && !b.m_Started); start.Count > 0; start = Behaviours(b => b.m_On && !b.m_Started))
                foreach (var b in start.Where(b => b.m_On && !b.m_Started))
                {
                    b.m_Started = true;
                    Invoke(b, "Start");
                }
            foreach (var b in Behaviours(b => b.m_Started)) if (b.m_On) Invoke(b, "Update");
            foreach (var co in s_Coroutines.ToList()) if (!co.m_Done && co.Ready) co.MoveNext();
            s_Coroutines.RemoveAll(co => co.m_Done);
            foreach (var b in Behaviours(b => b.m_Started)) if (b.m_On) Invoke(b, "LateUpdate");
            DestroyPending();
            if (s_PendingLevel != null) LoadPending();
        }

        static void DestroyPending()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var o = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                if (!o) continue;
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) DestroyNow(c);
                else o.m_Destroyed = true;
            }
        }

        static void DestroyNow(Component c)
        {
            if (c.m_On) Invoke(c, "OnDisable");
            if (c.m_Awoken) Invoke(c, "OnDestroy");
            (c as MonoBehaviour)?.StopAllCoroutines();
            c.m_Destroyed = true;
            c.gameObject.m_Components.Remove(c);
        }

        static void DestroyNow(GameObject go)
        {
            go.transform.m_Parent?.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            foreach (var g in Subtree(go).ToList())
            {
                foreach (var c in g.m_Components.ToList()) DestroyNow(c);
                g.m_Destroyed = true;
                s_Objects.Remove(g);
            }
        }

        /// <summary>No scene files exist: a load destroys what was not kept and leaves the rest.</summary>
        static void LoadPending()
        {
            Application.s_LoadedLevelName = s_PendingLevel;
            s_PendingLevel = null;
            foreach (var go in s_Objects.Where(g => g.transform.m_Parent == null && !g.m_KeepOnLoad).ToList()) DestroyNow(go);
            Debug.Log("Loaded level " + Application.s_LoadedLevelName);
        }

        internal static void Reset()
        {
            foreach (var go in s_Objects)
            {
                go.m_Destroyed = true;
                go.m_Components.ForEach(c => c.m_Destroyed = true);
            }
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_PendingLevel = null;
            Resetting?.Invoke();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame;

        public bool isDone => Time.frameCount >= m_DoneFrame;
    }

    /// <summary>
    /// null waits a frame, WaitForSeconds waits scaled time, a nested IEnumerator runs until it ends
    /// and a Coroutine or AsyncOperation is waited for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        object m_Wait;
        int m_WaitFrame;
        float m_ResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal bool Ready =>
            Time.frameCount > m_WaitFrame &&
            (!(m_Wait is WaitForSeconds) || Time.time >= m_ResumeAt) &&
            (!(m_Wait is Coroutine co) || co.m_Done) &&
            (!(m_Wait is AsyncOperation op) || op.isDone);

        internal void MoveNext()
        {
            while (!m_Done)
            {
                if (!m_Stack.Peek().MoveNext())
                {
                    m_Stack.Pop();
                    m_Done = m_Stack.Count == 0;
                    continue;
                }
                m_Wait = m_Stack.Peek().Current;
                if (m_Wait is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_WaitFrame = Time.frameCount;
                if (m_Wait is WaitForSeconds w) m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
