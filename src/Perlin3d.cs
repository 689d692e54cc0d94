/*
 * Draws one mesh instanced many times at positions held in a GPU buffer. OnEnable fills that
 * buffer with random points inside a 200-unit sphere, builds the indirect draw arguments and binds
 * the positions to the material. Start then overwrites the positions with grid points whose noise
 * is at least 0.5 and that lie within SphereSize of the grid centre. Update draws while complete
 * is set. Unity runs OnEnable before Start, which CreateVertices relies on because it writes into
 * positionsBuffer.
 */
using UnityEngine;

public class Perlin3d : MonoBehaviour
{
    public Mesh mesh;

    public Material material;

    public int Xsize = 20;
    public int Ysize = 20;
    public int Zsize = 20;

    public float noiseMult;

    private float Xloc;
    private float Zloc;
    private float Yloc;

    private Vector3[] vertices;
    private int[] triangles;

    public float Threshold;
    public float SphereSize;

    ComputeBuffer positionsBuffer;
    ComputeBuffer argsBuffer;

    int numInstances;

    bool complete;

    /// <summary>
    /// Builds 3D noise by averaging 2D Perlin noise over all six ordered axis pairs; each sample is
    /// roughly 0 to 1, so the average is too.
    /// </summary>
    public static float Perlin3D(float x, float y, float z)
    {
        float XY = Mathf.PerlinNoise(x, y);
        float YZ = Mathf.PerlinNoise(y, z);
        float XZ = Mathf.PerlinNoise(x, z);

        float YX = Mathf.PerlinNoise(y, x);
        float ZY = Mathf.PerlinNoise(z, y);
        float ZX = Mathf.PerlinNoise(z, x);

        return (XY + YZ + XZ + YX + ZY + ZX) / 6f;
    }

    void OnEnable()
    {
        // Allocates one instance per grid point, counting both ends of each axis: with 20 per axis
        // that is 21*21*21 = 9261.
        numInstances = ((Xsize + 1) * (Zsize + 1) * (Ysize + 1));
        // The stride of 12 bytes holds one Vector3 of three floats.
        positionsBuffer = new ComputeBuffer(numInstances, 12);

        Vector3[] positions = new Vector3[numInstances];

        for (int i = 0; i < numInstances; i++) positions[i] = Random.insideUnitSphere * 200.0f;

        positionsBuffer.SetData(positions);

        // Five 4-byte uints: index count, instance count, start index, base vertex and start
        // instance, in the layout DrawMeshInstancedIndirect reads.
        argsBuffer = new ComputeBuffer(1, 4 * 5, ComputeBufferType.IndirectArguments);

        argsBuffer.SetData(new uint[] {mesh.GetIndexCount(0), (uint) numInstances, 0, 0, 0});

        // The shader reads instance positions from this buffer, so later SetData calls change what
        // is drawn without binding again.
        material.SetBuffer("PositionBuffer", positionsBuffer);

        complete = true;
    }

    void OnDisable()
    {
        positionsBuffer.Release();
        positionsBuffer = null;
        argsBuffer.Release();
        argsBuffer = null;
    }

    private void Start()
    {
        CreateVertices();
    }

    private void Update()
    {
        if (complete)
        {
            // Unity culls the whole instanced batch against mesh.bounds.
            Graphics.DrawMeshInstancedIndirect(mesh, 0, material, mesh.bounds, argsBuffer);
        }
    }
    

    void CreateVertices()
    {
        // The array has the same length as numInstances, so it maps one to one onto the instances.
        // The y, x, z loop order sets the index as i = (y*(Xsize+1) + x)*(Zsize+1) + z.
        vertices = new Vector3[(Xsize + 1) * (Zsize + 1) * (Ysize + 1)];

        int i = 0;

        for (int y = 0; y <= Ysize; y++)
        {
            for (int x = 0; x <= Xsize; x++)
            {
                for (int z = 0; z <= Zsize; z++)
                {
                    float val = Perlin3D(x * noiseMult, y * noiseMult, z * noiseMult);
                    if (val >= 0.5f)
                    {
                        // Integer division puts the centre on whole numbers, so an Xsize of 20 or
                        // 21 both give 10.
                        float distance =
                            Vector3.Distance(new Vector3(Xsize / 2, Ysize / 2, Zsize / 2), new Vector3(x, y, z));
                        if (distance < SphereSize)
                        {
                            vertices[i] = new Vector3(x, y, z);
                        }
                        else
                        {
                            // Rejected points still take their slot, at Vector3.zero, so the
                            // buffer stays the full numInstances long.
                            vertices[i] = Vector3.zero;
                        }
                    }
                    else
                    {
                        // Points below the noise threshold are placed at Vector3.zero as well,
                        // keeping each index aligned with its grid point.
                        vertices[i] = Vector3.zero;
                    }
                    i++;
                }
            }
        }

        positionsBuffer.SetData(vertices);
    }

    /// <summary>
    /// Merges the meshes of all child MeshFilters in world space into a new mesh on this object and
    /// deactivates the sources; UInt32 indices allow more than 65535 vertices.
    /// </summary>
    void GenerateMesh()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.SetActive(false);
        }

        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        // GetComponentsInChildren also returns this object's own MeshFilter, so the loop
        // deactivated it too, and this line turns it back on.
        transform.gameObject.SetActive(true);
    }
    
}
