// Stand-in for the Unity engine (UnityEngine): assets and Instantiate. Text assets load from the
// Data folder; missing art (sprites, textures, audio, fonts, materials) is a blank placeholder named
// after its key; a prefab for a component type T is a placeholder object named T holding T (and what
// T requires), whose
// serialized references are filled with child objects named after the fields, holding the components
// the class gets from them (this stands in for the prefab the editor saved). Written from the game's
// calls, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }
        /// <summary>
        /// Unity gives the raw bytes of the asset file, but here they are re-encoded as UTF-8 from
        /// the decoded text, so a binary file read through ReadAllText will not come back byte for
        /// byte.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4,
    }

    /// <summary>Pixels in memory; images are kept as the bytes they were loaded from (no codec).</summary>
    public class Texture2D : Texture
    {
        private Color32[] pixels;
        private byte[] encoded;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

        /// <summary>
        /// The format and mipmap arguments are ignored, and mipmapCount is always 1, unlike Unity,
        /// where a true mipmap argument creates a full mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Resize(width, height);
            mipmapCount = 1;
        }

        public int mipmapCount { get; private set; }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }

        public Color32[] GetPixels32(int miplevel) { return (Color32[])pixels.Clone(); }
        public Color32[] GetPixels32() { return GetPixels32(0); }

        public Color[] GetPixels()
        {
            Color[] colors = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) colors[i] = pixels[i];
            return colors;
        }

        public void SetPixels32(Color32[] colors, int miplevel) { pixels = (Color32[])colors.Clone(); }
        public void SetPixels32(Color32[] colors) { SetPixels32(colors, 0); }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < colors.Length && i < pixels.Length; i++) pixels[i] = colors[i];
        }

        /// <summary>
        /// Unity's Apply uploads pixel changes to the GPU; here it does nothing, since the pixel
        /// array is the only copy.
        /// </summary>
        public void Apply() { }

        /// <summary>Keeps the bytes; a PNG header gives the size.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            encoded = data;
            // Unity decodes PNG or JPG data into pixels; here the pixels stay all zero, and only a
            // PNG's width and height are read. Other data keeps the old size and still returns
            // true.
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Resize(ReadInt(data, 16), ReadInt(data, 20));
            }
            return true;
        }

        private static int ReadInt(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        /// <summary>The loaded image bytes (the stand-in has no encoder).</summary>
        public byte[] EncodeToJPG() { return encoded ?? new byte[0]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot argument is ignored, so no pivot is stored, unlike Unity's sprite, which keeps
        /// it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }

        internal static Sprite Placeholder(string name)
        {
            Sprite sprite = Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), Vector2.zero);
            sprite.name = name;
            return sprite;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always 0 here, unlike Unity, where length gives the clip's duration in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public class Font : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it cannot find; here any name gives a new shader
        /// with that name.
        /// </summary>
        public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
        }

        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        /// <summary>The shader is a placeholder: a material has the float properties that were set on it.</summary>
        public bool HasProperty(string propertyName) { return floats.ContainsKey(propertyName); }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        /// <summary>
        /// Unity activates the shader pass for rendering; here nothing is set up, and the result is
        /// always true.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset)) return asset;
            // Unity returns null for a path with no asset under a Resources folder. Here
            // Assets.Create looks for text files under Application.dataPath and otherwise builds a
            // placeholder, so most requested types never give null.
            asset = Assets.Create(path, type);
            if (asset != null) loaded[key] = asset;
            return asset;
        }
    }

    internal static class Assets
    {
        private static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes", "" };

        internal static Object Create(string path, Type type)
        {
            string name = path.Replace('\\', '/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in textExtensions)
                {
                    string file = Path.Combine(Application.dataPath, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = name };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return Placeholder.Prefab(type).GetComponent(type);
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                Type component = Placeholder.FindComponentType(name);
                if (component != null) return Placeholder.Prefab(component);
                return new GameObject(name, true);
            }
            if (type == typeof(Sprite)) return Sprite.Placeholder(name);
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Object o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }
    }

    /// <summary>Builds the placeholder prefab of a component type.</summary>
    internal static class Placeholder
    {
        private const BindingFlags declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, GameObject> prefabs = new Dictionary<Type, GameObject>();

        internal static Type FindComponentType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException) { continue; }
                foreach (Type t in types)
                {
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
                }
            }
            return null;
        }

        internal static GameObject Prefab(Type type)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(type, out prefab)) return prefab;
            prefab = new GameObject(type.Name, true);
            Component component = prefab.AddComponent(type);
            FillFields(component, type, prefab.transform, new List<Type> { type });
            Enclose(prefab.transform);
            prefabs[type] = prefab;
            return prefab;
        }

        private static GameObject Child(Transform parent, string name)
        {
            GameObject child = new GameObject(name, parent.gameObject.isAsset);
            child.transform.parentValue = parent;
            parent.children.Add(child.transform);
            return child;
        }

        /// <summary>An element of an array of a [Serializable] class as the editor saves it: its references filled by a group named after it under the owner.</summary>
        internal static object Element(Type type, Transform owner, string name)
        {
            return FillFields(Activator.CreateInstance(type), type, Child(owner, name).transform, new List<Type> { type });
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        /// <summary>Fills the serialized object references of a target (a component or a [Serializable] value).</summary>
        private static object FillFields(object target, Type type, Transform owner, List<Type> path)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                    object value = f.GetValue(target);
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        if (value == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                        Type et = ft.GetElementType();
                        int size = FixedReads(f);
                        if (((Array)f.GetValue(target)).Length > 0 || size == 0 || !typeof(Component).IsAssignableFrom(et) || et.IsAbstract) continue;
                        // The editor's array holds at least the elements that the class reads at a fixed index.
                        Array items = Array.CreateInstance(et, size);
                        for (int i = 0; i < size; i++)
                        {
                            Component c = Child(owner, f.Name + i).AddComponent(et);
                            path.Add(et);
                            FillFields(c, et, c.transform, path);
                            path.RemoveAt(path.Count - 1);
                            items.SetValue(c, i);
                        }
                        f.SetValue(target, items);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (value == null) f.SetValue(target, Activator.CreateInstance(ft));
                    }
                    else if (value != null && !(value is ValueType) && !(value is Object))
                    {
                        continue;
                    }
                    else if (ft == typeof(GameObject))
                    {
                        if ((Object)value != null) continue;
                        GameObject child = Child(owner, f.Name);
                        foreach (Type read in ComponentsRead(f)) if (child.GetComponent(read) == null) child.AddComponent(Concrete(read));
                        f.SetValue(target, child);
                    }
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        ft = Concrete(ft);
                        if ((Object)value != null || ft.IsAbstract || path.Contains(ft) || path.Count > 6) continue;
                        GameObject child = Child(owner, f.Name);
                        Component c = child.AddComponent(ft);
                        // A RectTransform named ...Parent is the box a screen fills with items: laid out by a group.
                        if (ft == typeof(RectTransform) && f.Name.EndsWith("Parent")) child.AddComponent(typeof(UnityEngine.UI.VerticalLayoutGroup));
                        path.Add(ft);
                        FillFields(c, ft, child.transform, path);
                        path.RemoveAt(path.Count - 1);
                        f.SetValue(target, c);
                    }
                    else if (ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsEnum && !ft.IsPrimitive
                        && ft.Assembly != typeof(Object).Assembly && ft != typeof(string) && !path.Contains(ft))
                    {
                        object inner = value ?? (ft.GetConstructor(Type.EmptyTypes) != null || ft.IsValueType ? Activator.CreateInstance(ft) : null);
                        if (inner == null) continue;
                        GameObject group = Child(owner, f.Name);
                        path.Add(ft);
                        f.SetValue(target, FillFields(inner, ft, group.transform, path));
                        path.RemoveAt(path.Count - 1);
                    }
            }
            return target;
        }

        /// <summary>The serialized fields of a game class, those of its game base classes included.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        /// <summary>The saved prefab holds a concrete engine component where the code names an abstract one (a LayoutGroup).</summary>
        private static Type Concrete(Type type)
        {
            if (!type.IsAbstract || type.Assembly != typeof(Object).Assembly) return type;
            return Array.Find(type.Assembly.GetTypes(), t => type.IsAssignableFrom(t) && !t.IsAbstract) ?? type;
        }

        /// <summary>The components that the declaring class's code gets from a GameObject field (ldfld f; callvirt GetComponent&lt;T&gt;): the saved object holds them.</summary>
        private static List<Type> ComponentsRead(FieldInfo f)
        {
            List<Type> read = new List<Type>();
            foreach (byte[] il in Bodies(f.DeclaringType))
            {
                for (int i = 0; i + 9 < il.Length; i++)
                {
                    if (il[i] != 0x7B || BitConverter.ToInt32(il, i + 1) != f.MetadataToken || il[i + 5] != 0x6F) continue;
                    MethodBase call = f.Module.ResolveMethod(BitConverter.ToInt32(il, i + 6));
                    if (call.Name == "GetComponent" && call.IsGenericMethod && typeof(Component).IsAssignableFrom(call.GetGenericArguments()[0])) read.Add(call.GetGenericArguments()[0]);
                }
            }
            return read;
        }

        /// <summary>The IL of the methods that a class declares.</summary>
        private static IEnumerable<byte[]> Bodies(Type type)
        {
            foreach (MethodInfo m in type.GetMethods(declared))
            {
                MethodBody body = m.GetMethodBody();
                if (body != null) yield return body.GetILAsByteArray();
            }
        }

        /// <summary>
        /// A reference left empty whose type is that of an enclosing object points at that object, as the
        /// editor wires a part to the whole that holds it.
        /// </summary>
        private static void Enclose(Transform t)
        {
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (!typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                    for (Transform up = t.parentValue; up != null && (Object)f.GetValue(c) == null; up = up.parentValue) f.SetValue(c, up.gameObject.GetComponent(f.FieldType));
                }
            }
            foreach (Transform child in t.children) Enclose(child);
        }

        /// <summary>
        /// One more than the highest constant index at which the declaring class's code reads an array (ldfld, ldc.i4.n, ldelem.ref);
        /// arrays of one element type in one class are sized alike, as the editor fills index-matched arrays together.
        /// </summary>
        private static int FixedReads(FieldInfo f)
        {
            List<int> alike = new List<int>();
            foreach (FieldInfo same in f.DeclaringType.GetFields(declared)) if (same.FieldType == f.FieldType) alike.Add(same.MetadataToken);
            int size = 0;
            foreach (byte[] il in Bodies(f.DeclaringType))
            {
                for (int i = 0; i + 6 < il.Length; i++)
                {
                    if (il[i] == 0x7B && alike.Contains(BitConverter.ToInt32(il, i + 1)) && il[i + 5] >= 0x16 && il[i + 5] <= 0x1E && il[i + 6] == 0x9A) size = Math.Max(size, il[i + 5] - 0x15);
                }
            }
            return size;
        }
    }

    /// <summary>Instantiate: copies a game object tree and points references inside it at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject root = original as GameObject;
            if (root == null && original is Component) root = ((Component)original).gameObject;
            if (root == null) return original.CloneObject();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component) Remap((Component)pair.Value, map);
            }
            // A copy placed in a loaded prefab is part of that prefab, outside the scene.
            bool asset = parent != null && parent.gameObject.isAsset;
            Register(copy, asset);
            copy.name = root.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            if (!asset && copy.activeInHierarchy) Lifecycle.Activate(copy);
            return map[original];
        }

        private static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(go);
            map[go] = copy;
            foreach (Component c in go.components)
            {
                Component cc = (Component)c.CloneObject();
                cc.gameObject = copy;
                MonoBehaviour b = cc as MonoBehaviour;
                if (b != null)
                {
                    b.awoken = false;
                    b.started = false;
                    b.coroutines = new List<Coroutine>();
                    b.invocations = new List<Invocation>();
                }
                Transform t = cc as Transform;
                if (t != null)
                {
                    t.children = new List<Transform>();
                    t.parentValue = null;
                    copy.SetTransform(t);
                }
                copy.components.Add(cc);
                map[c] = cc;
                cc.AfterClone();
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void Register(GameObject go, bool asset)
        {
            if (asset) go.isAsset = true;
            else { GameObject.all.Add(go); GameObject.sceneVersion++; }
            foreach (Transform child in go.transform.children) Register(child.gameObject, asset);
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A [Serializable] class of the game: saved by value, so a copy holds its own (to a depth, as the editor saves it).</summary>
        private static bool IsValue(Type type)
        {
            return type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly && type.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 6) return value;
            object copy = memberwiseClone.Invoke(value, null);
            Remap(copy, map, depth + 1);
            return copy;
        }

        /// <summary>Points the references of a copied component, or of a value it holds, at the copies.</summary>
        private static void Remap(object c, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Transform) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object)
                    {
                        Object mapped;
                        if (map.TryGetValue((Object)value, out mapped)) f.SetValue(c, mapped);
                    }
                    else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array source = (Array)value;
                        Array copy = (Array)source.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object mapped;
                            Object item = copy.GetValue(i) as Object;
                            if (!ReferenceEquals(item, null) && map.TryGetValue(item, out mapped)) copy.SetValue(mapped, i);
                        }
                        f.SetValue(c, copy);
                    }
                    else if (IsValue(f.FieldType)) f.SetValue(c, CopyValue(value, map, depth));
                    else if (value is Array && IsValue(f.FieldType.GetElementType()))
                    {
                        Array copy = (Array)((Array)value).Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth), i);
                        f.SetValue(c, copy);
                    }
                    else if (value is IList && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in (IList)value)
                        {
                            Object mapped;
                            copy.Add(item is Object && map.TryGetValue((Object)item, out mapped) ? mapped : item);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
