// Stand-in for UnityEngine's GameObject: components, active state (with OnEnable/OnDisable cascades down the
// tree), tag, layer, Find over live objects and SendMessage to its MonoBehaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal string m_scene;
        /// <summary>
        /// Any string is taken as a tag here, and CompareTag is plain string equality, so an
        /// undefined tag never matches; Unity instead raises an error for a tag that is not defined
        /// in the project's tag list, both when it is assigned and when it is compared.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            m_scene = SceneManagement.SceneManager.CurrentSceneName;
            EngineLoop.s_gameObjects.Add(this);
            if (withTransform) Attach(new Transform());
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && !m_destroyed && !m_prefab &&
            (ReferenceEquals(m_transform?.m_parent, null) || m_transform.m_parent.gameObject.activeInHierarchy);

        internal bool m_prefab;
        /// <summary>Stand-in only: marks a root object as a prefab asset. Like Unity's prefabs it stays inert (never
        /// active in the hierarchy, no messages, not found, kept across scene loads) while keeping its own active
        /// flag, so Instantiate gives active copies.</summary>
        public bool isPrefabAsset
        {
            get { return m_prefab; }
            set { if (m_prefab == value) return; m_prefab = value; RefreshTree(this); }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here, where Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            RefreshTree(this);
        }

        /// <summary>Brings each behaviour of the tree in line with its active state (Awake/OnEnable/OnDisable).</summary>
        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray()) (c as Behaviour)?.Refresh();
            foreach (Transform child in go.m_transform.m_children.ToArray()) RefreshTree(child.gameObject);
        }

        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            if (c is Transform t) { m_transform = t; m_components.Insert(0, t); }
            else m_components.Add(c);
            if (c is Behaviour b) EngineLoop.s_behaviours.Add(b);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform nt)
            {
                // A RectTransform replaces the plain Transform in place.
                Transform old = m_transform;
                nt.m_parent = old.m_parent;
                nt.m_localPosition = old.m_localPosition;
                nt.m_localRotation = old.m_localRotation;
                nt.m_localScale = old.m_localScale;
                nt.m_children.AddRange(old.m_children);
                foreach (Transform ch in nt.m_children) ch.m_parent = nt;
                if (!ReferenceEquals(old.m_parent, null)) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = nt;
                m_components.Remove(old);
                old.m_destroyed = true;
            }
            Attach(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => m_components.FindAll(c => c is T && !c.m_destroyed).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (c is T t && !c.m_destroyed) into.Add(t);
            foreach (Transform child in go.m_transform.m_children) Collect(child.gameObject, includeInactive, into);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // ---- messages ----
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // A destroyed object also sends nothing here without any error, where Unity would
            // throw MissingReferenceException.
            if (m_destroyed || !activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed) received |= Messages.Send(mb, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                GameObject root = Array.Find(EngineLoop.s_gameObjects.ToArray(), g => Live(g) && g.name == parts[0] && ReferenceEquals(g.m_transform.m_parent, null));
                Transform t = root == null ? null : root.m_transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return EngineLoop.s_gameObjects.Find(g => Live(g) && g.name == name);
        }
        static bool Live(GameObject g) => !g.m_destroyed && g.activeInHierarchy;
    }
}
