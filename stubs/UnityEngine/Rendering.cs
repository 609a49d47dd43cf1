// Stand-in for Unity's rendering assets and renderers (Shader, Material, Texture, Texture2D, RenderTexture, Graphics, Mesh, Renderer, SkinnedMeshRenderer, ...): they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5 }
    public enum RenderTextureFormat { Default = 7, DefaultHDR = 9 }
    public enum FilterMode { Bilinear = 1 }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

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

        public Material() { } // Resources.Load makes blank materials through it (by reflection)
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            values = new Dictionary<int, object>(source.values);
        }

        public void SetFloat(int id, float v) { values[id] = v; }
        public void SetVector(int id, Vector4 v) { values[id] = v; }
        public void SetTexture(int id, Texture v) { values[id] = v; }
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 64, m_Height = 64;
        public FilterMode filterMode = FilterMode.Bilinear;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        [SerializeField] Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width; m_Height = height;
            pixels = new Color[Math.Max(0, width * height)];
        }

        Color[] Pixels { get { if (pixels == null || pixels.Length != m_Width * m_Height) pixels = new Color[Math.Max(0, m_Width * m_Height)]; return pixels; } }
        /// <summary>
        /// Coordinates outside the texture are dropped here. Unity instead clamps or repeats them
        /// according to the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c; }
        /// <summary>
        /// Does nothing here, while Unity uploads the pixel changes to the GPU. SetPixel already
        /// writes straight into the stored array.
        /// </summary>
        public void Apply() { }
    }

    public struct RenderBuffer { }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        public int depth;
        public RenderTextureFormat format = RenderTextureFormat.Default;
        [NonSerialized] internal bool inUse;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { m_Width = width; m_Height = height; this.depth = depth; this.format = format; }

        public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
        public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }

        // A free pooled texture of that size and format, or a new one.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            lock (pool)
            {
                foreach (RenderTexture t in pool)
                    if (!t.inUse && t.m_Width == width && t.m_Height == height && t.depth == depthBuffer && t.format == format) { t.inUse = true; return t; }
                // Pooled textures are never removed from the list here. Unity frees temporary
                // textures that stay unused for a few frames.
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
        /// <summary>
        /// The material and pass are ignored along with the copy, so dest keeps whatever it held.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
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

        // Sums the parts: one submesh per instance (or one in all when merged), their blend shapes in order.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            // Only blend-shape names and the submesh count are produced; no geometry is combined,
            // so useMatrices and subMeshIndex have no effect. A mesh listed twice adds its
            // blend-shape names only once.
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
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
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
