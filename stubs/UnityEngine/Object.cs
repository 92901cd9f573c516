// Stands in for Unity's UnityEngine.Object: the base of everything the engine keeps. A destroyed object compares
// equal to null; Destroy, Instantiate (a deep copy of a GameObject hierarchy), DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private int id = ++lastId;
        private string m_Name;
        internal bool destroyed;
        internal bool isAsset;   // loaded by Resources (or built into a prefab): not part of the scene

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => id;

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null && (object)y == null)
            {
                return true;
            }
            if ((object)y == null)
            {
                return x.destroyed;
            }
            if ((object)x == null)
            {
                return y.destroyed;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => Alive(o);

        // ---- Destroy -------------------------------------------------------------------------------------------
        // Destruction is immediate: OnDisable and OnDestroy run at once, children go with their parent, and the
        // object compares equal to null as soon as Destroy returns. Destroy(obj, t) waits t seconds of scaled time.

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj))
            {
                return;
            }
            if (t > 0f)
            {
                World.delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
                return;
            }
            // Unity waits until after the current Update loop to destroy the object, so until then
            // it still compares unequal to null; here DestroyNow takes it apart before Destroy
            // returns.
            DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
                return;
            }
            Component component = obj as Component;
            bool asset = component != null ? component.gameObject != null && component.gameObject.isAsset : obj.isAsset;
            if (asset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (component != null && component.gameObject != null)
            {
                component.gameObject.RemoveComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.keepOnLoad = true;   // a scene load spares the hierarchies whose root is kept
            }
        }

        // ---- Find ----------------------------------------------------------------------------------------------

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type, true))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindAll(typeof(T), false))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        // Scene objects only (not assets), on active objects, in creation order.
        private static IEnumerable<Object> FindAll(Type type, bool first)
        {
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!Alive(go) || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (Alive(c) && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---- Instantiate ---------------------------------------------------------------------------------------

        public static Object Instantiate(Object original) => Clone(original, null, true, false, default, default);

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Clone(original, parent, instantiateInWorldSpace, false, default, default);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone(original, null, true, true, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Clone(original, parent, true, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        // Copies the whole hierarchy of a GameObject (or of a component's GameObject): every component a new
        // instance (its field initialisers run), then its serialized fields copied, references into the copied
        // hierarchy pointing at the copies. The copy is placed, then Awake and OnEnable run on it if it is active.
        private static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A plain Object is copied member by member, so its arrays, lists and other
                // reference fields stay shared with the original, and no field initialiser runs.
                // Unity builds such a clone from serialized data, which gives it its own arrays
                // and lists.
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++lastId;
                copy.isAsset = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject.quiet++;
            GameObject go;
            try
            {
                go = CloneTree(source, map);
                go.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, (Component)pair.Value, map);
                    }
                }
                Transform t = go.transform;
                if (placed)
                {
                    t.SetParent(parent, false);
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent == null)
                {
                    t.localPosition = source.transform.position;
                    t.localRotation = source.transform.rotation;
                }
                else if (worldStays)
                {
                    t.localPosition = source.transform.position;
                    t.localRotation = source.transform.rotation;
                    t.SetParent(parent, true);
                }
                else
                {
                    t.SetParent(parent, false);
                }
            }
            finally
            {
                GameObject.quiet--;
            }
            go.ActivateTree();
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            if (source.transform is RectTransform)
            {
                go.UseRectTransform();
            }
            go.transform.CopyLocal(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            }
            return go;
        }

        // ---- Serialized fields ---------------------------------------------------------------------------------
        // A script's serialized fields are its public or [SerializeField] instance fields that are not
        // [NonSerialized] (as Unity serializes them); an engine component (this assembly) keeps its whole state in
        // fields, so all of its fields are copied. Values: Objects (remapped into the copy), values and strings,
        // arrays and List<> (copied), [Serializable] classes (copied field by field). Anything else (delegates,
        // events, dictionaries) is not serialized: the copy keeps what its own initialiser gave it.

        private static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();
        private static readonly object Skip = new object();

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
            {
                ((Behaviour)copy).m_Enabled = b.m_Enabled;
            }
            foreach (FieldInfo f in CopiedFields(source.GetType()))
            {
                object v = CopyValue(f.GetValue(source), map, 0);
                if (v != Skip)
                {
                    f.SetValue(copy, v);
                }
            }
        }

        private static FieldInfo[] CopiedFields(Type type)
        {
            if (copiedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCoreType(t); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (engine ? !f.IsDefined(typeof(NonSerializedAttribute), false) : IsSerialized(f))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            copiedFields[type] = fields;
            return fields;
        }

        internal static bool IsCoreType(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ||
            t == typeof(Transform) || t == typeof(RectTransform);

        // Unity's rule for a script's field (HideInInspector fields are serialized too).
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null here, even in a field of a [Serializable] class type. Unity's
            // serializer has no null for such classes, so its copy would hold a new instance with
            // default fields.
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = v.GetType();
            // Any value type comes back whole, including its private and non-serialized fields.
            // Unity copies a custom struct only if it is [Serializable], and then only its
            // serialized fields.
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (v is Delegate || depth > 10)
            {
                return Skip;
            }
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object e = CopyValue(array.GetValue(i), map, depth + 1);
                    // An element that cannot be copied leaves a null slot in a new array. Unity
                    // does not serialize an array of such elements at all, so there the copy keeps
                    // what its own initialiser gave it.
                    copy.SetValue(e == Skip ? null : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CopyValue(item, map, depth + 1);
                    copy.Add(e == Skip ? null : e);
                }
                return copy;
            }
            // The copy takes the value's runtime type. Unity serializes such a field by its
            // declared type, so an instance of a derived class comes back as the base class there.
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (IsSerialized(f))
                        {
                            object e = CopyValue(f.GetValue(v), map, depth + 1);
                            if (e != Skip)
                            {
                                f.SetValue(copy, e);
                            }
                        }
                    }
                }
                return copy;
            }
            return Skip;
        }
    }
}
