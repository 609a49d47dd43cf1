// Stand-in for Unity's rendering assets and renderers (Shader, Material, Texture, Texture2D, RenderTexture, Graphics, Mesh, Renderer, SkinnedMeshRenderer, ...): they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int globalMaximumLOD = int.MaxValue;
        public int maximumLOD = -1;

        public Shader() { }
        public Shader(string name) { this.name = name; }

        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // A blank shader of that name (the same one each time): every shader counts as included in the build.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (found)
            {
                Shader s;
                if (!found.TryGetValue(name, out s) || !s) found[name] = s = new Shader(name);
                return s;
            }
        }
        public bool isSupported { get { return true; } }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                int id;
                if (!ids.TryGetValue(name ?? "", out id)) { id = ids.Count + 1; ids[name ?? ""] = id; }
                return id;
            }
        }
    }

    public class Material : Object
    {
        public Shader shader;
        // Property values by Shader.PropertyToID; copied by the copy constructor.
        [NonSerialized] Dictionary<int, object> values = new Dictionary<int, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            values = new Dictionary<int, object>(source.values);
        }

        T Get<T>(int id, T fallback) { object v; return values.TryGetValue(id, out v) && v is T ? (T)v : fallback; }

        public void SetFloat(string name, float v) { values[Shader.PropertyToID(name)] = v; }
        public void SetFloat(int id, float v) { values[id] = v; }
        public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int id) { return Get(id, 0f); }
        public void SetInt(string name, int v) { SetFloat(name, v); }
        public void SetInt(int id, int v) { SetFloat(id, v); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int id) { return (int)GetFloat(id); }
        public void SetColor(string name, Color v) { values[Shader.PropertyToID(name)] = (Vector4)v; }
        public void SetColor(int id, Color v) { values[id] = (Vector4)v; }
        public Color GetColor(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
        public Color GetColor(int id) { return Get(id, Vector4.zero); }
        public void SetVector(string name, Vector4 v) { values[Shader.PropertyToID(name)] = v; }
        public void SetVector(int id, Vector4 v) { values[id] = v; }
        public Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
        public Vector4 GetVector(int id) { return Get(id, Vector4.zero); }
        public void SetTexture(string name, Texture v) { values[Shader.PropertyToID(name)] = v; }
        public void SetTexture(int id, Texture v) { values[id] = v; }
        public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
        public Texture GetTexture(int id) { return Get<Texture>(id, null); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 64, m_Height = 64;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format = TextureFormat.RGBA32;
        [SerializeField] Color[] pixels;

        public Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width; m_Height = height; this.format = format;
            pixels = new Color[Math.Max(0, width * height)];
        }

        Color[] Pixels { get { if (pixels == null || pixels.Length != m_Width * m_Height) pixels = new Color[Math.Max(0, m_Width * m_Height)]; return pixels; } }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public struct RenderBuffer { }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        public int depth;
        public RenderTextureFormat format = RenderTextureFormat.Default;
        [NonSerialized] internal bool inUse;
        public static RenderTexture active;

        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }

        public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }
        public bool Create() { return true; }
        public void Release() { }
        public bool IsCreated() { return true; }

        // A free pooled texture of that size and format, or a new one.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            lock (pool)
            {
                foreach (RenderTexture t in pool)
                    if (!t.inUse && t.m_Width == width && t.m_Height == height && t.depth == depthBuffer && t.format == format) { t.inUse = true; return t; }
                var n = new RenderTexture(width, height, depthBuffer, format) { name = "TempBuffer " + (pool.Count + 1) };
                n.inUse = true;
                pool.Add(n);
                return n;
            }
        }
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (ReferenceEquals(temp, null)) return;
            lock (pool) temp.inUse = false;
        }
    }

    public static class Graphics
    {
        // Draws nothing: there is no screen.
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void Blit(Texture source, Material mat, int pass = -1) { }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        public int subMeshCount = 1;
        public string[] blendShapeNames = new string[0];

        public Mesh() { }

        public int blendShapeCount { get { return blendShapeNames.Length; } }
        public string GetBlendShapeName(int index)
        {
            if (index < 0 || index >= blendShapeNames.Length) throw new ArgumentOutOfRangeException("index", "Blend shape index out of range.");
            return blendShapeNames[index];
        }
        public int GetBlendShapeIndex(string name) { return Array.IndexOf(blendShapeNames, name); }

        // Sums the parts: one submesh per instance (or one in all when merged), their blend shapes in order.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var names = new List<string>();
            var seen = new HashSet<Mesh>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null || !seen.Add(ci.mesh)) continue;
                names.AddRange(ci.mesh.blendShapeNames);
            }
            blendShapeNames = names.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
        }
    }

    public class Renderer : Behaviour
    {
        [SerializeField] internal Material[] m_Materials = new Material[0];
        [NonSerialized] bool ownMaterials;

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; ownMaterials = false; } }
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        // The renderer's own copies of its materials, made at first access.
        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    ownMaterials = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; ownMaterials = true; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        [SerializeField] float[] blendShapeWeights = new float[0];

        public float GetBlendShapeWeight(int index) { return index >= 0 && index < blendShapeWeights.Length ? blendShapeWeights[index] : 0f; }

        public void SetBlendShapeWeight(int index, float value)
        {
            if (index < 0) return;
            if (index >= blendShapeWeights.Length) Array.Resize(ref blendShapeWeights, index + 1);
            blendShapeWeights[index] = value;
        }
    }
}
