// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// written from what the game's scripts call. Messages, copies and frames are driven by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        /// <summary>A destroyed object compares equal to null and is false as a bool.</summary>
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.s_PendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.m_KeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.ActiveComponents().OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal bool m_KeepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = (Transform)Engine.Attach(this, typeof(Transform));
            Engine.s_Objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            var was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) Engine.Refresh(this);
        }

        /// <summary>Components named by [RequireComponent] are added first; Awake and OnEnable run at once on an active object.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!m_Components.Any(r.m_Type.IsInstanceOfType)) AddComponent(r.m_Type);
            if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
                return m_Transform = m_Transform.ReplaceWith(new RectTransform());
            var c = Engine.Attach(this, type);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Engine.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<T>()).ToArray();

        /// <summary>
        /// Only the whole name is compared here, so a path of parent and child names joined by a
        /// slash finds nothing, unlike Unity, which follows such a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.s_Objects.FirstOrDefault(g => !g.m_Destroyed && g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.s_Objects.FirstOrDefault(g => !g.m_Destroyed && g.tag == tag && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            if (!Engine.Broadcast(this, methodName, value)) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_On, m_Started;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        internal virtual bool SwitchedOn => true;
        internal virtual void EngineEnabled() { }
        internal virtual void EngineDisabled() { }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Components on inactive game objects are returned too in this stub, unlike Unity's
        /// GetComponentInParent, which by default skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.m_Parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void BroadcastMessage(string methodName, object value = null) => m_GameObject.BroadcastMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        internal override bool SwitchedOn => m_Enabled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => m_On;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once; stops when the object is deactivated or destroyed.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            co.MoveNext();
            if (!co.m_Done) Engine.s_Coroutines.Add(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.s_Coroutines.Where(c => c.m_Owner == this).ToList())
            {
                co.m_Done = true;
                Engine.s_Coroutines.Remove(co);
            }
        }
    }
}
