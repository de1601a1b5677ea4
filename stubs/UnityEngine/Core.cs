// Part of the stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// yield instructions and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// Base of every engine object. A destroyed object equals null and tests false.
    public class Object
    {
        static int s_NextId;
        internal int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        internal string m_Name = "";

        public string name
        {
            get => this is Component c && c.m_GameObject is GameObject g ? g.m_Name : m_Name;
            set { if (this is Component c && c.m_GameObject is GameObject g) g.m_Name = value ?? ""; else m_Name = value ?? ""; }
        }
        public override int GetHashCode() => m_Id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public static implicit operator bool(Object o) => o is not null && !o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => a is null ? b is null || b.m_Destroyed : b is null ? a.m_Destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);
        /// <summary>
        /// allowDestroyingAssets is ignored, so prefab assets are destroyed like any other object,
        /// whereas Unity refuses to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
        /// <summary>
        /// Any object, whether a root or a child, marks its root GameObject as kept through scene
        /// switches, with no warning; Unity accepts only root objects (or their components) and
        /// warns about the rest.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var t = go.m_Transform;
            while (t.m_Parent is not null) t = t.m_Parent;
            t.m_GameObject.m_DontDestroy = true;
        }

        /// Only prefabs (Resources.Load results) are instantiated: see Engine.Instantiate.
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original);

        public static T FindObjectOfType<T>() where T : Object => Engine.FindAll<T>(false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => Engine.FindAll<T>(includeInactive).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true, m_DontDestroy, m_Asset, m_Destroying;
        internal Func<GameObject> m_Builder;   // the prefab builder that made this object, if any
        internal string m_Tag = "Untagged";

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_Transform = new Transform { m_GameObject = this };
            m_Components.Add(m_Transform);
            Engine.s_Objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t is not null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active || t.m_GameObject.m_Destroyed) return false;
                return !m_Asset;
            }
        }
        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed) return;
            m_Active = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// Adding a RectTransform replaces the Transform; a Graphic gets one first (Unity's [RequireComponent]).
        public Component AddComponent(Type type)
        {
            if (m_Destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) Engine.ReplaceTransform(this);
                return type.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            if (typeof(UI.Graphic).IsAssignableFrom(type)) AddComponent(typeof(RectTransform));
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            return c;
        }

        IEnumerable<Component> Live => m_Components.Where(c => !c.m_Destroyed);
        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        internal Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();

        /// <summary>
        /// No list of defined tags exists here, so an unknown tag finds nothing and gives null,
        /// while Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(g => g.m_Tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        /// <summary>
        /// Only a setter exists: any string is taken and null becomes "Untagged"; Unity also offers
        /// a getter and throws when setting a tag that is not defined.
        /// </summary>
        public string tag { set => m_GameObject.m_Tag = value ?? "Untagged"; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => Engine.InChildren(m_GameObject, false).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Engine.InChildren(m_GameObject, includeInactive).OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb && m_GameObject is not null) Engine.Refresh(mb); }
        }
        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject is not null && m_GameObject.activeInHierarchy;
    }

    /// Messages (Awake, Start, Update, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy) are found by name,
    /// the most derived declaration of any access; coroutines and invokes run on Engine's frame loop.
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0, false);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate, true);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    // ---- yield instructions ----
    public sealed class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }

    /// A running coroutine; yielding it waits until it ends.
    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Kind, m_Frame;   // kind: 0 next frame, 1 seconds, 2 end of frame, 3 coroutine, 4 custom, 5 async
        internal double m_Until;
        internal bool m_Done;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    /// Done from the frame the engine sets (ResourceRequest: the next frame).
    public class AsyncOperation
    {
        internal int m_DoneFrame;
        public bool isDone => Time.frameCount >= m_DoneFrame;
    }

    // ---- attributes (markers only) ----
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
}
