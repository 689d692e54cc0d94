// Stand-in for the Unity engine: renderers, materials, meshes, textures, lights, cameras and animators.
// Nothing is drawn; each keeps the data the game sets on it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        readonly Dictionary<string, ComputeBuffer> buffers = new Dictionary<string, ComputeBuffer>();
        public Material() { name = "Default-Material"; }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            mainTexture = source.mainTexture;
        }
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out var v) ? v : new Color(0, 0, 0, 0);
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetBuffer(string property, ComputeBuffer buffer) => buffers[property] = buffer;
    }

    public class Renderer : Behaviour
    {
        [SerializeField] Material[] shared = { new Material() };
        bool instanced;
        public int sortingOrder;
        void Instance() { if (!instanced) { shared = shared.Select(m => m ? new Material(m) : m).ToArray(); instanced = true; } }
        /// <summary>The first read makes this renderer's own copy, as in Unity.</summary>
        public Material material { get { Instance(); return shared[0]; } set { shared[0] = value; instanced = true; } }
        public Material[] materials { get { Instance(); return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = true; } }
        public Material sharedMaterial { get => shared[0]; set => shared[0] = value; }
        public Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                return mesh && mesh.vertices.Length > 0 ? mesh.WorldBounds(transform.localToWorldMatrix) : new Bounds(transform.position, Collider.Abs(transform.lossyScale));
            }
        }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public Vector3[] positions = new Vector3[0];
        /// <summary>
        /// Unity's SetPositions copies only positionCount points and leaves positionCount as it is;
        /// here every point is kept, while positionCount is still left unchanged.
        /// </summary>
        public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();
    }

    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public readonly int width;
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// Coordinates outside the texture index the flat array directly, landing on another row or
        /// throwing, where Unity clamps or repeats them by the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void Apply() { }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        internal int version;
        Vector3[] verts = new Vector3[0];
        int[] tris = new int[0];
        public Color[] colors = new Color[0];
        public Bounds bounds;
        public Rendering.IndexFormat indexFormat;
        /// <summary>
        /// The getter hands out the stored array, unlike Unity, which returns a copy, so writing
        /// into it changes the mesh without raising version.
        /// </summary>
        public Vector3[] vertices { get => verts; set { verts = value; version++; } }
        public int[] triangles { get => tris; set { tris = value; version++; } }
        public uint GetIndexCount(int submesh) => (uint)tris.Length;
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; }
        /// <summary>The box around the vertices placed by the matrix; the mesh must have vertices.</summary>
        internal Bounds WorldBounds(Matrix4x4 m)
        {
            var b = new Bounds(m.MultiplyPoint3x4(verts[0]), Vector3.zero);
            foreach (var v in verts) b.Encapsulate(m.MultiplyPoint3x4(v));
            return b;
        }
        public void RecalculateBounds()
        {
            bounds = new Bounds(verts.Length > 0 ? verts[0] : Vector3.zero, Vector3.zero);
            foreach (var v in verts) bounds.Encapsulate(v);
        }
        /// <summary>
        /// Empty body: no normals are computed.
        /// </summary>
        public void RecalculateNormals() { }
        public void CombineMeshes(CombineInstance[] combine)
        {
            var v = new List<Vector3>();
            var t = new List<int>();
            foreach (var c in combine)
            {
                t.AddRange(c.mesh.triangles.Select(i => i + v.Count));
                v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
            }
            vertices = v.ToArray();
            triangles = t.ToArray();
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter gives the filter its own copy on first read; here it is the shared
        /// mesh itself.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public enum ComputeBufferType { Default, IndirectArguments }
    public class ComputeBuffer
    {
        public Array data;
        public ComputeBuffer(int count, int stride, ComputeBufferType type = ComputeBufferType.Default) { }
        public void SetData(Array source) => data = (Array)source.Clone();
        public void Release() => data = null;
    }

    public static class Graphics
    {
        /// <summary>Counts the instanced draws asked for; nothing is drawn.</summary>
        public static int instancedDraws;
        public static void DrawMeshInstancedIndirect(Mesh mesh, int submeshIndex, Material material, Bounds bounds, ComputeBuffer bufferWithArgs) => instancedDraws++;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, farClipPlane = 1000;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), h = Screen.height / 2f;
            var t = transform;
            var dir = t.forward + t.right * ((pos.x - Screen.width / 2f) / h * half) + t.up * ((pos.y - h) / h * half);
            return new Ray(t.position, dir);
        }
    }

    /// <summary>Keeps the parameters set on it; triggers are listed in the order they were set.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => triggers.Add(name);
    }
}

namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour { }
}
