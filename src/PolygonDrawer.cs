/*
 * Fills a polygon outlined by Transform markers: Draw reads the markers' local positions,
 * triangulates them in the XY plane with Triangulator, and puts the resulting mesh in a MeshFilter
 * with the given material.
 */
using UnityEngine;

public class PolygonDrawer : MonoBehaviour
{
    public Material material;
    public Transform[] vertices;

    private MeshRenderer mRenderer;
    private MeshFilter   mFilter;

    void Start()
    {
        Draw();
    }

    /// <summary>
    /// Rebuilds every frame so moved markers show at once. Each call creates a new Mesh and
    /// destroys the one it replaces.
    /// </summary>
    void Update()
    {
        Draw();
    }

    [ContextMenu("Draw")]
    public void Draw()
    {
        // Triangulation uses only x and y, while z stays in the vertices. Local positions line up
        // with the mesh's space only when the markers are children of this object. Fewer than
        // three markers give a mesh with no triangles.
        Vector2[] plane = new Vector2[vertices.Length];
        Vector3[] posVs = new Vector3[vertices.Length];
        for(int i = 0; i < vertices.Length; i++){
            var pos = vertices[i].localPosition;
            plane[i] = new Vector2(pos.x, pos.y);
            posVs[i] = pos;
        }
        Triangulator triangulator = new Triangulator(plane);
        int[] triangles = triangulator.Triangulate();
        Mesh mesh = new Mesh();
        mesh.vertices = posVs;
        mesh.triangles = triangles;

        if(mRenderer == null){
            mRenderer = gameObject.GetOrAddComponent<MeshRenderer>();
        }
        mRenderer.material = material;

        if(mFilter == null){
            mFilter = gameObject.GetOrAddComponent<MeshFilter>();
        }
        if (mFilter.mesh != null)
            Destroy(mFilter.mesh);
        mFilter.mesh = mesh;

    }
}
