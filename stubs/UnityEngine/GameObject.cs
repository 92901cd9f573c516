// Stands in for Unity's GameObject: name, tag, active state, components, the static Find family and
// SendMessage. A GameObject built by Resources (a prefab) is an asset: outside the scene, no messages run on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static bool buildingAsset;   // set while Resources builds a prefab: new objects are assets
        internal static int quiet;            // > 0 while Instantiate builds a copy: messages wait until it is done

        internal readonly List<Component> components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool keepOnLoad;
        private bool destroying;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = buildingAsset;
            Transform t = new Transform();
            t.m_GameObject = this;
            components.Add(t);
            if (!isAsset)
            {
                World.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag not defined in its tag
        /// manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        // ---- Active state --------------------------------------------------------------------------------------

        public bool activeSelf => m_ActiveSelf;

        // False for assets, which are in no scene's hierarchy.
        public bool activeInHierarchy => !isAsset && ActiveChain();

        // This object and all its parents are active (assets included).
        internal bool ActiveChain()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.gameObject.m_ActiveSelf)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                ActiveChanged(!was);
            }
        }

        internal void ActiveChanged(bool active)
        {
            if (isAsset || quiet > 0)
            {
                return;
            }
            if (active)
            {
                ActivateTree();
            }
            else
            {
                DeactivateTree();
            }
        }

        // Awake (first time) and OnEnable for every behaviour of the active part of this hierarchy.
        internal void ActivateTree()
        {
            if (isAsset || destroyed || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && Alive(b) && activeInHierarchy)
                {
                    b.Activate();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.ActivateTree();
            }
        }

        // OnDisable for the behaviours of a hierarchy that just became inactive; their coroutines stop.
        internal void DeactivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b)
                {
                    b.Deactivate();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.DeactivateTree();
                }
            }
        }

        // ---- Components ----------------------------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    UseRectTransform();
                }
                return transform;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: '" + type.Name + "' can't be added to '" + name + "'.");
                return null;
            }
            foreach (Type required in RequiredTypes(type))
            {
                if (GetComponent(required) == null)
                {
                    AddComponent(required);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b && !isAsset && quiet == 0 && activeInHierarchy)
            {
                b.Activate();
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            if (!isAsset && c is Behaviour b)
            {
                World.behaviours.Add(b);
            }
        }

        // A RectTransform takes the place of the plain Transform, keeping its place in the hierarchy.
        internal void UseRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyLocal(old);
            rt.parentT = old.parentT;
            if (old.parentT != null)
            {
                old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            }
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
            {
                child.parentT = rt;
            }
            components[0] = rt;
            old.destroyed = true;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b)
            {
                b.Teardown();
            }
            components.Remove(c);
            c.destroyed = true;
        }

        private static readonly Dictionary<Type, List<Type>> requiredTypes = new Dictionary<Type, List<Type>>();

        // The types named by [RequireComponent] on a component type (and its bases).
        private static List<Type> RequiredTypes(Type type)
        {
            if (requiredTypes.TryGetValue(type, out List<Type> list))
            {
                return list;
            }
            list = new List<Type>();
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var f in a.GetType().GetFields())
                {
                    if (f.FieldType == typeof(Type) && f.GetValue(a) is Type t)
                    {
                        list.Add(t);
                    }
                }
            }
            requiredTypes[type] = list;
            return list;
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T c ? c : default;

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        // This object and its descendants, depth first; inactive objects only when asked.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, typeof(T), includeInactive, list);
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.ActiveChain())
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, type, includeInactive, list);
            }
        }

        // ---- Find ----------------------------------------------------------------------------------------------

        // An active scene object by name, or by path ("a/b"; a leading "/" means a root object).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in World.objects)
            {
                if (go.destroyed || go.name != first || !go.activeInHierarchy || (rooted && go.transform.parentT != null))
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform t = go.transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in World.objects)
            {
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        // ---- Messages ------------------------------------------------------------------------------------------

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        // Calls the method of that name (no parameter or one) on every component of an active object.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (!destroyed && activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (Alive(c) && Messages.Send(c, methodName, value))
                    {
                        received = true;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- Destroy -------------------------------------------------------------------------------------------

        // OnDisable and OnDestroy on every behaviour, children after their parent; then the hierarchy is gone.
        internal void DestroyTree()
        {
            if (destroying)
            {
                return;
            }
            destroying = true;
            Component[] own = components.ToArray();
            foreach (Component c in own)
            {
                if (c is Behaviour b)
                {
                    b.Deactivate();
                }
            }
            foreach (Component c in own)
            {
                if (c is Behaviour b)
                {
                    b.Teardown();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            transform.SetParentRaw(null);
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
        }
    }
}
