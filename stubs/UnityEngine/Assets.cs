// Stand-in for the Unity engine (UnityEngine): Resources, blank placeholders for the missing prefabs and art,
// and Instantiate's copy of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load: "path" loads Resources/path.csv or .txt under AppContext.BaseDirectory as a TextAsset;
    /// any other path loads as a blank placeholder prefab (see Placeholders). Loads are cached per path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object result = LoadUncached(path, type);
            if (!ReferenceEquals(result, null)) cache[key] = result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                TextAsset text = LoadText(path);
                if (text != null || type == typeof(TextAsset)) return text;
            }
            // When no .csv or .txt file matches, a load as Object or GameObject always gives a
            // placeholder GameObject, which carries the MonoBehaviour whose class name equals the
            // last path part if one exists. Unity instead gives null for a path that has no asset.
            if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(path);
            // A component type is looked up on the placeholder GameObject for the same path, and
            // that load never gives null here. The result is whatever GetComponent gives on that
            // placeholder, where Unity gives null for a path with no asset.
            if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            // Any other concrete type with a parameterless constructor gets a blank instance named
            // after the last path part, where Unity gives null for a missing asset; other types
            // give null here too.
            if (!type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.m_Name = LastPart(path);
                return o;
            }
            return null;
        }

        static TextAsset LoadText(string path)
        {
            // the same object when loaded as Object or as TextAsset
            Object other;
            if (cache.TryGetValue(typeof(TextAsset).FullName + ":" + path, out other) && other is TextAsset && other != null) return (TextAsset)other;
            if (cache.TryGetValue(typeof(Object).FullName + ":" + path, out other) && other is TextAsset && other != null) return (TextAsset)other;
            // Only .csv and then .txt are tried, under a Resources folder beside
            // AppContext.BaseDirectory. Unity also imports other text extensions such as .json,
            // .xml and .bytes as TextAssets.
            foreach (string ext in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { m_Name = LastPart(path) };
            }
            return null;
        }

        static GameObject Prefab(string path)
        {
            // the same object when loaded as Object or as GameObject
            Object other;
            if (cache.TryGetValue(typeof(GameObject).FullName + ":" + path, out other) && other is GameObject && other != null) return (GameObject)other;
            if (cache.TryGetValue(typeof(Object).FullName + ":" + path, out other) && other is GameObject && other != null) return (GameObject)other;
            string name = LastPart(path);
            var go = new GameObject(name);
            go.m_IsAsset = true;
            go.m_Placeholder = true;
            Type t = Placeholders.MonoBehaviourNamed(name);
            if (t != null) go.AddComponent(t);
            return go;
        }

        static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i >= 0 ? path.Substring(i + 1) : path;
        }

        internal static void ClearCache()
        {
            foreach (Object o in cache.Values) Engine.DestroyNow(o);
            cache.Clear();
        }
    }

    /// <summary>
    /// Blank placeholders stand in for prefabs and art that are not part of the scripts. A placeholder answers
    /// Find/GetChild with new blank children and GetComponent/GetComponentInChildren with a new component, and
    /// a component added to it gets its null serialized object references filled with blank children named after
    /// the field (nesting limited to MaxDepth).
    /// </summary>
    internal static class Placeholders
    {
        internal const int MaxDepth = 3;
        internal const int ArraySize = 32;
        static Dictionary<string, Type> byName;
        static int assemblyCount;

        static bool referencesLoaded;

        internal static Type MonoBehaviourNamed(string name)
        {
            if (!referencesLoaded)
            {
                // make sure the game assembly is loaded even if nothing has touched it yet: load the
                // assemblies beside this one (the game's output folder)
                referencesLoaded = true;
                var loaded = new HashSet<string>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(a.GetName().Name);
                foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string n = Path.GetFileNameWithoutExtension(file);
                    if (loaded.Contains(n) || n.StartsWith("System") || n.StartsWith("Microsoft")) continue;
                    try { Assembly.Load(AssemblyName.GetAssemblyName(file)); } catch (Exception) { }
                }
            }
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            if (byName == null || (!byName.ContainsKey(name) && asms.Length != assemblyCount))
            {
                byName = new Dictionary<string, Type>();
                assemblyCount = asms.Length;
                foreach (Assembly a in asms)
                {
                    if (a.IsDynamic || (a != typeof(Object).Assembly && !ReferencesEngine(a))) continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && !byName.ContainsKey(t.Name))
                            byName[t.Name] = t;
                }
            }
            Type r;
            return byName.TryGetValue(name, out r) ? r : null;
        }

        static bool ReferencesEngine(Assembly a)
        {
            foreach (AssemblyName an in a.GetReferencedAssemblies()) if (an.Name == "UnityEngine") return true;
            return false;
        }

        /// <summary>A non-abstract component type with a parameterless constructor (not Transform).</summary>
        internal static bool CanMake(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
                && t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                && HasDefaultCtor(t);
        }

        static bool HasDefaultCtor(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static Transform NewChild(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.m_Placeholder = true;
            go.m_PlaceholderDepth = parent.m_GO.m_PlaceholderDepth + 1;
            go.layer = parent.m_GO.layer;
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>Fills the null serialized references of a component just added to a placeholder.</summary>
        internal static void Fill(Component c)
        {
            GameObject go = c.m_GO;
            foreach (FieldInfo f in SerialFields.Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                object nv = FillValue(v, f.FieldType, f.Name, go, 0);
                if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
            }
        }

        static object FillValue(object v, Type type, string name, GameObject go, int plainDepth)
        {
            if (type == typeof(string)) return v ?? "";
            if (typeof(Object).IsAssignableFrom(type)) return ReferenceEquals(v, null) ? MakeObject(type, name, go) : v;
            Type elem = SerialFields.ElementType(type);
            if (elem != null)
            {
                var list = v as IList;
                if (list != null && list.Count > 0)
                {
                    // keep the length, fill null slots
                    if (typeof(Object).IsAssignableFrom(elem))
                        for (int i = 0; i < list.Count; i++)
                            if (ReferenceEquals(list[i], null)) list[i] = MakeObject(elem, name + i, go);
                    return v;
                }
                var items = new List<object>();
                if (typeof(Object).IsAssignableFrom(elem))
                    for (int i = 0; i < ArraySize; i++)
                    {
                        object o = MakeObject(elem, name + i, go);
                        if (o == null) break;
                        items.Add(o);
                    }
                if (v != null && items.Count == 0) return v;
                return SerialFields.MakeList(type, elem, items);
            }
            if (SerialFields.IsPlainSerializable(type) && plainDepth < 5)
            {
                if (v == null) v = SerialFields.New(type);
                foreach (FieldInfo f in SerialFields.Fields(type))
                {
                    object fv = f.GetValue(v);
                    object nv = FillValue(fv, f.FieldType, f.Name, go, plainDepth + 1);
                    if (!ReferenceEquals(nv, fv)) f.SetValue(v, nv);
                }
            }
            return v;
        }

        static object MakeObject(Type type, string name, GameObject go)
        {
            if (type == typeof(GameObject) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type))
            {
                if (go.m_PlaceholderDepth + 1 > MaxDepth) return null;
                if (type != typeof(GameObject) && type != typeof(Transform) && !CanMake(type)) return null;
                Transform child = NewChild(go.transform, name);
                if (type == typeof(GameObject)) return child.m_GO;
                if (type == typeof(Transform)) return child;
                return child.m_GO.AddComponent(type);
            }
            if (type.IsAbstract || !HasDefaultCtor(type) || type == typeof(Object)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.m_Name = name;
            return o;
        }
    }

    /// <summary>Which fields Unity serializes, and Instantiate's copy of them.</summary>
    internal static class SerialFields
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Serialized instance fields (public or [SerializeField]; not static, readonly, const or
        /// [NonSerialized]; of a serializable type), from the class down to (not including) Component.</summary>
        internal static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] r;
            if (fieldCache.TryGetValue(t, out r)) return r;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(Component) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializable(f.FieldType, 0)) continue;
                    list.Add(f);
                }
            r = list.ToArray();
            fieldCache[t] = r;
            return r;
        }

        static bool IsSerializable(Type t, int nesting)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            Type elem = ElementType(t);
            if (elem != null) return nesting == 0 && IsSerializable(elem, 1);
            return IsPlainSerializable(t);
        }

        /// <summary>A class Unity serializes by value: [Serializable], not abstract, not a delegate or
        /// UnityEngine.Object, not a System type (UnityEvent classes count).</summary>
        internal static bool IsPlainSerializable(Type t)
        {
            if (!t.IsClass || t.IsAbstract || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if (!t.IsDefined(typeof(SerializableAttribute), true) || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return !t.IsGenericType || t.Namespace == "UnityEngine.Events";
        }

        /// <summary>The element type of T[] (one dimension) or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        internal static object MakeList(Type listType, Type elem, List<object> items)
        {
            if (listType.IsArray)
            {
                Array a = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var l = (IList)Activator.CreateInstance(listType);
            foreach (object o in items) l.Add(o);
            return l;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// <summary>Copies the serialized fields of src into dst, remapping references through map.</summary>
        internal static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(t))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            // Value types come back unchanged, so an object reference held inside a serializable
            // struct still points into the original hierarchy after the copy. Unity remaps such
            // references to the clone, as this code does for fields of classes.
            if (type.IsValueType || v is string) return v;
            Type elem = ElementType(v.GetType());
            if (elem != null)
            {
                var items = new List<object>();
                foreach (object e in (IList)v) items.Add(CopyValue(e, elem, map, depth));
                return MakeList(v.GetType(), elem, items);
            }
            if (depth > 7 || !IsPlainSerializable(v.GetType())) return v;
            object copy = New(v.GetType());
            CopyFields(v, copy, v.GetType(), map, depth + 1);
            return copy;
        }
    }

    /// <summary>Object.Instantiate: copies the hierarchy, each component with its serialized fields (references
    /// into the copied hierarchy remapped to the copies), then Awake/OnEnable on the copy if it is active.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)original).m_GO;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, map, pairs);
            foreach (var p in pairs) SerialFields.CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
            root.m_Name = src.m_Name + "(Clone)";

            Transform rt = root.transform, st = src.transform;
            rt.position = st.position;
            rt.rotation = st.rotation;
            rt.m_LocalScale = st.m_LocalScale;

            if (root.activeInHierarchy) Engine.ActivateTree(root);
            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.m_Name);
            go.m_Active = src.m_Active;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            go.m_Placeholder = src.m_Placeholder;
            go.m_PlaceholderDepth = src.m_PlaceholderDepth;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.m_LocalPosition = src.transform.m_LocalPosition;
            go.transform.m_LocalRotation = src.transform.m_LocalRotation;
            go.transform.m_LocalScale = src.transform.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.hideFlags = c.hideFlags;
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform ch in src.transform.m_Children)
            {
                if (ch.m_Destroyed) continue;
                GameObject cc = CloneTree(ch.m_GO, map, pairs);
                cc.transform.SetParentRaw(go.transform);
            }
            return go;
        }
    }
}
