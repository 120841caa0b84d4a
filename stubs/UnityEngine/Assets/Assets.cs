// Stand-in for Unity assets and Resources: Texture/Texture2D/Sprite/Font/Material/Shader/TextAsset/Mesh placeholders, and Resources.Load reading src/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's texture, sprite, font, shader, material, text, mesh and Resources types
    /// with in-memory values. Textures hold a Color array but never decode or encode image data.
    /// Materials keep properties in a name-keyed dictionary, and shader ids map back to names.
    /// Resources.Load resolves a path against files under Root and turns each matching file into an
    /// asset by its extension and the requested type.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R8 = 63 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum SpriteMeshType { FullRect, Tight }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public sealed partial class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = Math.Max(1, width); this.height = Math.Max(1, height); this.format = format;
            m_Pixels = new Color[this.width * this.height];
        }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain) { }
        /// <summary>
        /// Each read builds a new 4×4 texture, whereas Unity's whiteTexture and blackTexture are
        /// shared built-in textures.
        /// </summary>
        public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.white, 16).ToArray()); return t; } }
        public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(Color.black, 16).ToArray()); return t; } }
        /// <summary>
        /// Always true here, while in Unity a texture imported without Read/Write enabled is not
        /// readable.
        /// </summary>
        public bool isReadable => true;
        /// <summary>
        /// Out-of-range coordinates are always clamped here, whatever wrapMode is, while Unity
        /// repeats or clamps according to the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public Color32[] GetPixels32() => m_Pixels.Select(c => (Color32)c).ToArray();
        public void SetPixels(Color[] colors) { if (colors != null) Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
        public void SetPixels32(Color32[] colors) { if (colors != null) for (int i = 0; i < Math.Min(colors.Length, m_Pixels.Length); i++) m_Pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Reinitialize(int w, int h) { width = Math.Max(1, w); height = Math.Max(1, h); m_Pixels = new Color[width * height]; return true; }
        public bool Resize(int w, int h) => Reinitialize(w, h);
        /// <summary>Reads the size of PNG data; pixels stay blank (no decoding).</summary>
        public bool LoadImage(byte[] data) { var (w, h) = ImageSize(data); Reinitialize(w, h); return data != null && data.Length > 0; }
        public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
        /// <summary>
        /// The data is ignored, and the raw buffer is always width × height × 4 zero bytes whatever
        /// the format, unlike Unity, which copies and returns the texture's actual pixel data.
        /// </summary>
        public void LoadRawTextureData(byte[] data) { }
        public byte[] GetRawTextureData() => new byte[width * height * 4];
        /// <summary>
        /// Encoding returns an empty array, unlike Unity, which returns the encoded image bytes.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
        public byte[] EncodeToJPG(int quality) => new byte[0];
        internal static (int, int) ImageSize(byte[] d)
        {
            if (d != null && d.Length > 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
                return ((d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19], (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23]);
            return (2, 2);
        }
    }

    public static partial class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false) => tex.LoadImage(data);
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.EncodeToPNG();
    }

    public enum RenderTextureFormat { ARGB32, Depth, Default = 7 }
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
    }

    public sealed partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        /// <summary>
        /// Bounds are always centered at the origin, whereas Unity offsets the center by the
        /// sprite's pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = pivot * new Vector2(rect.width, rect.height), pixelsPerUnit = pixelsPerUnit, m_Name = texture != null ? texture.name : "" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        { var s = Create(texture, rect, pivot, pixelsPerUnit); s.border = border; return s; }
    }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { m_Name = name ?? ""; }
        public int fontSize { get; set; } = 14;
        public bool dynamic => true;
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
        public static string[] GetOSInstalledFontNames() => new string[0];
    }

    public partial class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        /// <summary>
        /// Always returns a new shader, even for a name that matches none, whereas Unity returns
        /// null when no shader is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { m_Name = name };
        public static int PropertyToID(string name) { lock (s_Ids) { if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1; return id; } }
        /// <summary>The property name an id was made from, so a value set by id is read by name.</summary>
        internal static string PropertyName(int id) { lock (s_Ids) { foreach (var kv in s_Ids) if (kv.Value == id) return kv.Key; } return "#" + id; }
    }

    /// <summary>A material keeps its property values (colors, floats, textures) by name.</summary>
    public partial class Material : Object
    {
        internal readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Copies the shader, name and property values but not keywords or renderQueue, unlike
        /// Unity, which copies the whole material.
        /// </summary>
        public Material(Material source) { if (source != null) { shader = source.shader; foreach (var kv in source.m_Props) m_Props[kv.Key] = kv.Value; m_Name = source.name; } }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public int renderQueue { get; set; } = 2000;
        static string N(int id) => Shader.PropertyName(id);
        public bool HasProperty(string name) => m_Props.ContainsKey(name);
        public bool HasProperty(int id) => m_Props.ContainsKey(N(id));
        public void SetColor(string name, Color c) => m_Props[name] = c;
        public void SetColor(int id, Color c) => m_Props[N(id)] = c;
        public Color GetColor(string name) => m_Props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public Color GetColor(int id) => GetColor(N(id));
        public void SetFloat(string name, float f) => m_Props[name] = f;
        public void SetFloat(int id, float f) => m_Props[N(id)] = f;
        public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(N(id));
        public void SetInt(string name, int i) => m_Props[name] = (float)i;
        public void SetInt(int id, int i) => m_Props[N(id)] = (float)i;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetVector(string name, Vector4 v) => m_Props[name] = v;
        public void SetVector(int id, Vector4 v) => m_Props[N(id)] = v;
        public Vector4 GetVector(string name) => m_Props.TryGetValue(name, out var v) && v is Vector4 x ? x : Vector4.zero;
        public Vector4 GetVector(int id) => GetVector(N(id));
        public void SetTexture(string name, Texture t) => m_Props[name] = t;
        public void SetTexture(int id, Texture t) => m_Props[N(id)] = t;
        public Texture GetTexture(string name) => m_Props.TryGetValue(name, out var v) ? v as Texture : null;
        public Texture GetTexture(int id) => GetTexture(N(id));
        public void EnableKeyword(string k) => m_Keywords.Add(k);
        public void DisableKeyword(string k) => m_Keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => m_Keywords.Contains(k);
    }

    public partial class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes ?? new byte[0]; m_Name = name ?? ""; }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public long dataSize => m_Bytes.Length;
        public override string ToString() => text;
    }

    public sealed partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }
        public Rendering.IndexFormat indexFormat { get; set; } = Rendering.IndexFormat.UInt16;
        public int vertexCount => vertices.Length;
        /// <summary>
        /// Normals are left as they were, unlike Unity's Clear, which empties all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
        public void SetTriangles(List<int> t, int submesh) => triangles = t.ToArray();
        public void SetTriangles(int[] t, int submesh) => triangles = t;
        public void SetUVs(int channel, List<Vector2> u) => uv = u.ToArray();
        public void SetColors(List<Color> c) => colors = c.ToArray();
        public void RecalculateNormals() { }
        public void RecalculateBounds() { if (vertices.Length == 0) { bounds = default; return; } var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b; }
        public void MarkDynamic() { }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Resources.Load reads the repository's src/Resources (found upward from the program's folder), or Root when set.</summary>
    public static partial class Resources
    {
        static string s_Root;
        public static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                foreach (var start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        var p = Path.Combine(d.FullName, "src", "Resources");
                        if (Directory.Exists(p) || File.Exists(Path.Combine(d.FullName, "src", "Program.csproj"))) return s_Root = p;
                    }
                return s_Root = Path.Combine(Environment.CurrentDirectory, "src", "Resources");
            }
            set { s_Root = value; s_SceneJson.Clear(); }
        }

        static readonly Dictionary<string, string> s_SceneJson = new Dictionary<string, string>();
        internal static string ReadSceneJson(string typeName)
        {
            lock (s_SceneJson)
            {
                if (s_SceneJson.TryGetValue(typeName, out var t)) return t;
                var f = Path.Combine(Root, "Scene", typeName + ".json");
                t = File.Exists(f) ? File.ReadAllText(f) : null;
                s_SceneJson[typeName] = t;
                return t;
            }
        }

        static readonly string[] TextExt = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".md", ".tsv" };
        static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
        static readonly string[] AudioExt = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

        static IEnumerable<string> Candidates(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            var name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return Enumerable.Empty<string>();
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).OrderBy(f => f);
        }

        static Object LoadFile(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            var name = Path.GetFileNameWithoutExtension(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && (ext == ".json" || ext == ".asset"))
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                try { JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so); } catch (Exception e) { Debug.LogError("Resources.Load " + file + ": " + e.Message); }
                return so;
            }
            if ((type == typeof(TextAsset) || type == typeof(Object)) && TextExt.Contains(ext)) return new TextAsset(File.ReadAllBytes(file), name);
            if (ImageExt.Contains(ext))
            {
                if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object)) { var t = new Texture2D(2, 2) { name = name }; t.LoadImage(File.ReadAllBytes(file)); return t; }
                if (type == typeof(Sprite)) { var t = new Texture2D(2, 2) { name = name }; t.LoadImage(File.ReadAllBytes(file)); var s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
            }
            if (AudioExt.Contains(ext) && (type == typeof(AudioClip) || type == typeof(Object))) return AudioClip.FromFile(file, name);
            if (ext == ".prefab" && (type == typeof(GameObject) || type == typeof(Object))) return LoadPrefab(file, name);
            return null;
        }

        /// <summary>
        /// A prefab: its GameObject as scene JSON (tag, layer, components, children), kept inactive as a prefab asset;
        /// its copies by Instantiate are active.
        /// </summary>
        static GameObject LoadPrefab(string file, string name)
        {
            var go = new GameObject(name) { m_ActiveSelf = false, m_PrefabAsset = true };
            try { JsonUtility.FromJsonOverwrite(File.ReadAllText(file), go); } catch (Exception e) { Debug.LogError("Resources.Load " + file + ": " + e.Message); }
            return go;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var f in Candidates(path)) { var o = LoadFile(f, systemTypeInstance); if (o != null) return o; }
            return null;
        }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(Root, (path ?? "").Replace('\\', '/').Trim('/'));
            var list = new List<Object>();
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f))
                { var o = LoadFile(f, systemTypeInstance); if (o != null) list.Add(o); }
            else { var o = Load(path, systemTypeInstance); if (o != null) list.Add(o); }
            return list.ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// The asset is loaded synchronously, so asset is set before the request is returned, and
        /// only Complete is handed to Engine.Schedule, unlike Unity, which loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            Engine.Schedule(0f, r.Complete);
            return r;
        }
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}
