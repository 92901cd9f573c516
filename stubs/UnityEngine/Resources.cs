// Stands in for Unity's Resources: assets loaded by path from the folder Resources/ beside the program. A .txt, .xml,
// .json or .bytes file is a TextAsset; a .prefab file is a GameObject built from prefab text (see below); art that has
// no file (a model, effect, sprite, sound...) is a blank placeholder of the asked type; a missing text is null.
// Loaded assets are kept per path: the same asset each time, outside the scene (no messages, not found by Find).
//
// Prefab text, one line an object, the root first:   PATH: Type1 Type2 ... [tag=T] [inactive] [field=N]
// PATH "." is the root (named after the file), "a/b" a child (parents made as needed); types are component classes
// by name (the game's first, then the engine's); field=N gives that array field of a component on the object N blank
// entries, or sets that number, text, bool or enum field (or property) to N; N may be quoted: text="Play now";
// onClick=Method[:arg] wires a Button's click to a public method of a component on it or a parent. Then every serialized reference still null is filled
// as the editor would have left it: the object named as the field (its GameObject, Transform or component of the
// field's type), else the one component of that type, each looked for under the component's own object first and
// then in the whole prefab (not one under another node with a field of that name, nor a blank made for another
// field), else a new blank child named after the field carrying it (a blank asset for art);
// reference arrays and lists left null become empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            path = path.Trim('/');
            string file = FindFile(path, type);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (file != null)
            {
                if (!cache.TryGetValue(file, out asset))
                {
                    asset = IsText(file) ? new TextAsset(File.ReadAllText(file)) : PrefabText.Build(file, last);
                    asset.name = last;
                    asset.isAsset = true;
                    cache[file] = asset;
                }
            }
            else
            {
                asset = Placeholder(path, last, type);
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void Reset()
        {
            foreach (Object o in cache.Values)
            {
                o.destroyed = true;
            }
            cache.Clear();
        }

        private static bool IsText(string file) => Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;

        // The file for the path whose kind fits the type: a prefab for GameObjects and components, a text file for
        // TextAssets, either for Object (a prefab first).
        private static string FindFile(string path, Type type)
        {
            bool wantsText = type.IsAssignableFrom(typeof(TextAsset));
            bool wantsPrefab = type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string last = Path.GetFileName(path);
            string prefab = null, text = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                bool exact = Path.GetFileNameWithoutExtension(f) == last;
                if (Path.GetExtension(f).ToLowerInvariant() == ".prefab" && (prefab == null || exact))
                {
                    prefab = f;
                }
                else if (IsText(f) && (text == null || exact))
                {
                    text = f;
                }
            }
            return wantsPrefab && prefab != null ? prefab : wantsText ? text : null;
        }

        // Art with no file: a blank object of the asked type, the same one each time.
        private static Object Placeholder(string path, string last, Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return null;
            }
            string key = path + "|" + type.FullName;
            if (cache.TryGetValue(key, out Object asset))
            {
                return asset;
            }
            bool component = typeof(Component).IsAssignableFrom(type);
            if (type == typeof(Object) || type == typeof(GameObject) || (component && !type.IsAbstract))
            {
                GameObject.buildingAsset = true;
                try
                {
                    GameObject go = new GameObject(last);
                    if (component)
                    {
                        go.AddComponent(type);
                    }
                    asset = go;
                }
                finally
                {
                    GameObject.buildingAsset = false;
                }
            }
            else if (!type.IsAbstract && !component)
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = last;
            }
            else
            {
                return null;
            }
            asset.isAsset = true;
            cache[key] = asset;
            return asset;
        }

        internal static Object BlankAsset(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object))
            {
                return null;
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            o.isAsset = true;
            return o;
        }
    }

    // Builds a prefab asset from prefab text (described at the top of Resources.cs).
    internal static class PrefabText
    {
        private static Dictionary<string, Type> componentTypes;

        internal static GameObject Build(string file, string name)
        {
            bool was = GameObject.buildingAsset;
            GameObject.buildingAsset = true;
            try
            {
                GameObject root = new GameObject(name);
                blanks.Clear();
                List<(GameObject go, string field, string value, string path)> arrays = new List<(GameObject, string, string, string)>();
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    int colon = line.IndexOf(':');
                    if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//") || colon < 0)
                    {
                        continue;
                    }
                    string path = line.Substring(0, colon).Trim();
                    GameObject go = path == "." ? root : Child(root, path);
                    foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line.Substring(colon + 1), "\\S+=\"[^\"]*\"|\\S+"))
                    {
                        string token = m.Value;
                        int eq = token.IndexOf('=');
                        if (token == "inactive")
                        {
                            go.SetActive(false);
                        }
                        else if (eq > 0)
                        {
                            string key = token.Substring(0, eq);
                            string value = token.Substring(eq + 1).Trim('"');
                            if (key == "tag")
                            {
                                go.tag = value;
                            }
                            else if (key == "onClick")
                            {
                                arrays.Add((go, "persistentCall", value, path));
                            }
                            else
                            {
                                arrays.Add((go, key, value, path));
                            }
                        }
                        else
                        {
                            Type type = ComponentType(token);
                            if (type == null)
                            {
                                Debug.LogError("Prefab " + name + ": no component type '" + token + "' (" + path + ")");
                            }
                            else if (go.GetComponent(type) == null || typeof(Transform).IsAssignableFrom(type))
                            {
                                go.AddComponent(type);
                            }
                        }
                    }
                }
                foreach (var a in arrays)
                {
                    FillArray(a.go, a.field, a.value, name, a.path);
                }
                FillReferences(root);
                return root;
            }
            finally
            {
                GameObject.buildingAsset = was;
            }
        }

        private static GameObject Child(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParentRaw(t);
                }
                t = next;
            }
            return t.gameObject;
        }

        // A component class by name: the game's first, then the engine's, then any other loaded assembly's.
        private static Type ComponentType(string name)
        {
            if (componentTypes == null || !componentTypes.ContainsKey(name))
            {
                IndexComponentTypes();
            }
            return componentTypes.TryGetValue(name, out Type t) ? t : null;
        }

        private static void IndexComponentTypes()
        {
            componentTypes = new Dictionary<string, Type>();
            Dictionary<string, int> rank = new Dictionary<string, int>();
            Assembly engine = typeof(Object).Assembly;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || (asm != engine && !Array.Exists(asm.GetReferencedAssemblies(), n => n.Name == engine.GetName().Name)))
                {
                    continue;
                }
                int r = asm.GetName().Name == "Game" ? 0 : asm == engine ? 1 : 2;
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t))
                    {
                        continue;
                    }
                    foreach (string key in new[] { t.Name, t.FullName })
                    {
                        if (!rank.TryGetValue(key, out int old) || r < old)
                        {
                            rank[key] = r;
                            componentTypes[key] = t;
                        }
                    }
                }
            }
        }

        // field=N: N blank entries in the array (or List) field of that name on a component of the object;
        // for a number, text, bool or enum field, its value.
        private static void FillArray(GameObject go, string field, string value, string prefab, string path)
        {
            foreach (Component c in go.components.ToArray())
            {
                FieldInfo f = FindField(c.GetType(), field);
                PropertyInfo p = f == null ? c.GetType().GetProperty(field) : null;
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Convert.ChangeType(value, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }
                if (f == null)
                {
                    continue;
                }
                bool isList = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
                Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : isList ? f.FieldType.GetGenericArguments()[0] : null;
                if (element == null)
                {
                    Type ft = f.FieldType;
                    f.SetValue(c, ft.IsEnum ? Enum.Parse(ft, value) : Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }
                int count = int.Parse(value);
                IList entries = isList ? (IList)Activator.CreateInstance(f.FieldType) : Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++)
                {
                    object entry = Blank(go, field + i, element, null, 0);
                    if (isList)
                    {
                        entries.Add(entry);
                    }
                    else
                    {
                        entries[i] = entry;
                    }
                }
                f.SetValue(c, entries);
                return;
            }
            Debug.LogError("Prefab " + prefab + ": no field '" + field + "' on " + path);
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        // The scripts' serialized references (public or [SerializeField], not [HideInInspector] or [NonSerialized]),
        // of an Object type or an array or List of one. Engine components have none.
        private static IEnumerable<FieldInfo> ReferenceFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Object.IsSerialized(f) && !f.IsDefined(typeof(HideInInspector), true) && ElementType(f.FieldType) != null)
                    {
                        yield return f;
                    }
                }
            }
        }

        private static Type ElementType(Type t)
        {
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
            return typeof(Object).IsAssignableFrom(e) ? e : null;
        }

        private static void FillReferences(GameObject root)
        {
            List<(Component c, int depth)> work = new List<(Component, int)>();
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                work.Add((c, 0));
            }
            for (int i = 0; i < work.Count; i++)
            {
                var (c, depth) = work[i];
                foreach (FieldInfo f in ReferenceFields(c.GetType()))
                {
                    if (f.GetValue(c) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType)
                    {
                        f.SetValue(c, Activator.CreateInstance(ft));
                    }
                    else
                    {
                        object v = Named(c.gameObject, f.Name, ft, null) ?? Named(root, f.Name, ft, c.transform) ?? Single(c.gameObject, ft) ?? Single(root, ft) ?? (depth < 4 ? Blank(c.gameObject, f.Name, ft, work, depth + 1) : null);
                        if (v != null)
                        {
                            f.SetValue(c, v);
                        }
                    }
                }
            }
        }

        // The object of the prefab named as the field: itself, its Transform or its component of the field's type. Seen from
        // near, one that belongs to another node (lies under an object, not near's own parent, whose component has a
        // field of that name, e.g. another list node's "Btn") is not taken, as the editor would not have wired it.
        private static Object Named(GameObject root, string name, Type type, Transform near)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.name != name || near != null && OwnedElsewhere(t, name, near))
                {
                    continue;
                }
                if (type.IsInstanceOfType(t.gameObject))
                {
                    return t.gameObject;
                }
                if (typeof(Component).IsAssignableFrom(type) && t.gameObject.GetComponent(type) is Component c)
                {
                    return c;
                }
            }
            return null;
        }

        private static readonly HashSet<GameObject> blanks = new HashSet<GameObject>();

        private static bool OwnedElsewhere(Transform t, string name, Transform near)
        {
            for (Transform a = t.parent; a != null; a = a.parent)
            {
                if (!near.IsChildOf(a) && Array.Exists(a.gameObject.GetComponents<Component>(), d => ReferenceFields(d.GetType()).Any(f => f.Name == name)))
                {
                    return true;
                }
            }
            return false;
        }

        // The one component of that type in the prefab (not for Transforms, which every object has); a blank child made
        // for another field is not counted.
        private static Object Single(GameObject root, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type))
            {
                return null;
            }
            Component[] all = root.GetComponentsInChildren<Component>(true);
            Component found = null;
            foreach (Component c in all)
            {
                if (type.IsInstanceOfType(c) && !blanks.Contains(c.gameObject))
                {
                    if (found != null)
                    {
                        return null;
                    }
                    found = c;
                }
            }
            return found;
        }

        // A new blank child of the owner named after the field, carrying what the field's type asks; or a blank asset.
        private static Object Blank(GameObject owner, string name, Type type, List<(Component, int)> work, int depth)
        {
            if (type.IsAbstract || Object.IsCoreType(type) && type != typeof(Transform) && type != typeof(RectTransform))
            {
                return null;
            }
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return Resources.BlankAsset(type, name);
            }
            GameObject child = new GameObject(name);
            child.transform.SetParentRaw(owner.transform);
            blanks.Add(child);
            if (type == typeof(GameObject))
            {
                return child;
            }
            Component added = child.AddComponent(type);
            if (work != null)
            {
                foreach (Component c in child.components)
                {
                    if (!(c is Transform))
                    {
                        work.Add((c, depth));
                    }
                }
            }
            return added;
        }
    }
}
