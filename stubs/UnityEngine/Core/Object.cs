// Stand-in for UnityEngine's Object: name, instance id, fake null (a destroyed Object equals null and is false),
// Instantiate as a deep copy of the GameObject tree (references inside the tree point at the copies),
// Destroy at the end of the frame (or after t seconds), DestroyImmediate, DontDestroyOnLoad, FindObjectOfType(s).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int m_id = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override int GetHashCode() => m_id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_destroyed;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Clone(original, null, false, true, default, default);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Clone(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone(original, null, false, false, position, rotation, true);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Clone(original, parent, false, false, position, rotation, true);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        static Object Clone(Object original, Transform parent, bool worldStays, bool keepWorld, Vector3 pos, Quaternion rot, bool place = false)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(srcGo, null))
            {
                // An asset (ScriptableObject, sprite...): a copy by value of its fields.
                Object copy = (Object)s_memberwiseClone.Invoke(original, null);
                copy.m_id = ++s_nextId;
                copy.name = original.name + "(Clone)";
                map[original] = copy;
                CopyFields(original, copy, original.GetType(), map);
                if (copy is ScriptableObject so) ScriptableObject.Awaken(so);
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            EngineLoop.BeginDefer();
            try
            {
                GameObject root = CloneTree(srcGo, map, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
                Transform rt = root.transform, st = srcGo.transform;
                rt.m_parent = null;
                root.name = srcGo.name + "(Clone)";
                if (place) { rt.SetParent(parent, false); rt.position = pos; rt.rotation = rot; }
                else if (keepWorld) { rt.m_localPosition = st.position; rt.m_localRotation = st.rotation; }
                else
                {
                    if (worldStays) { rt.m_localPosition = st.position; rt.m_localRotation = st.rotation; rt.m_localScale = st.lossyScale; }
                    rt.SetParent(parent, worldStays);
                }
                foreach (var (_, to) in pairs) (to as Behaviour)?.Refresh();
                return (Object)map[original];
            }
            finally { EngineLoop.EndDefer(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false);
            map[src] = go;
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            foreach (Component c in src.m_components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.m_children) CloneTree(child.gameObject, map, pairs);
            return go;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Instance fields declared by t itself, less [NonSerialized] bookkeeping.</summary>
        static FieldInfo[] Fields(Type t)
        {
            if (!s_fields.TryGetValue(t, out var f))
            {
                // Every instance field except [NonSerialized] ones is copied, private ones
                // included. Unity's Instantiate copies only serialized fields (public or
                // [SerializeField]), so the other private fields of a Unity clone keep their
                // constructor values instead of the original's.
                f = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    x => !x.IsNotSerialized);
                s_fields[t] = f;
            }
            return f;
        }

        /// <summary>Copies the fields of src into dst (type t and its bases), each value through CopyValue.</summary>
        static void CopyFields(object src, object dst, Type t, Dictionary<object, object> map)
        {
            for (; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Behaviour)) { ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled; continue; }
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in Fields(t)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        /// <summary>Objects in the tree map to their copies, other Objects are shared; lists, arrays, dictionaries
        /// and [Serializable] plain classes/structs are copied; other references are shared.</summary>
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            // Delegates are copied here with their targets rebound to the copies. Unity does not
            // serialize plain delegate fields, so its clones do not carry the original's
            // delegates.
            if (v is Delegate d) return Rebind(d, map);
            if (t.IsValueType)
            {
                if ((t.Attributes & TypeAttributes.Serializable) == 0) return v;
                object box = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, box, t, map);
                return box;
            }
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                Type et = t.GetElementType();
                if (a.Rank == 1 && !et.IsPrimitive && !et.IsEnum)
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                Type g = t.GetGenericTypeDefinition();
                if (g == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(t);
                    map[v] = nl;
                    foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
                    return nl;
                }
                // Dictionaries, HashSets and Queues are copied with their contents here. Unity
                // does not serialize these types, so a Unity clone does not carry their contents
                // over.
                if (g == typeof(Dictionary<,>))
                {
                    var nd = (IDictionary)Activator.CreateInstance(t);
                    map[v] = nd;
                    foreach (DictionaryEntry e in (IDictionary)v) nd[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                    return nd;
                }
                if (g == typeof(HashSet<>) || g == typeof(Queue<>)) return map[v] = Activator.CreateInstance(t, v);
                return v;
            }
            if ((t.Attributes & TypeAttributes.Serializable) == 0) return v;
            object c = s_memberwiseClone.Invoke(v, null);
            // Through map, a plain class reached from two fields becomes one shared copy. Unity
            // serializes such classes by value (unless they use [SerializeReference]), so each
            // field of its clone gets a separate copy.
            map[v] = c;
            CopyFields(v, c, t, map);
            return c;
        }

        /// <summary>A delegate whose target is inside the copied tree calls the copy instead.</summary>
        static object Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                if (p.Target is Object o && map.TryGetValue(o, out object n)) p = Delegate.CreateDelegate(d.GetType(), n, p.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj)) EngineLoop.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj)) EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The whole tree of the object's root is kept across scene loads without any message.
            // Unity instead warns when DontDestroyOnLoad is given an object that is not a root.
            if (Alive(go)) go.transform.root.gameObject.m_scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        // ---- Finding ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in EngineLoop.s_gameObjects)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }
}
