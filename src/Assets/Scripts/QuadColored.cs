/*
 * While enabled, applies vertex colors to a per-object copy of the mesh; on disable it destroys
 * the copy and puts the shared mesh back.
 */
using UnityEngine;

public class QuadColored : MonoBehaviour
{
    public Color[] colors;
    Mesh sharedMesh = null;
    [Header("References")]
    public MeshFilter meshFilter;

    void OnDisable()
    {
        if (meshFilter != null && sharedMesh != null)
        {
            Destroy(meshFilter.mesh);
            meshFilter.mesh = sharedMesh;
            sharedMesh = null;
        }
    }

    private void OnEnable()
    {
        if (meshFilter != null)
        {
            if (sharedMesh == null)
            {
                sharedMesh = meshFilter.sharedMesh;
            }
            // Reading mesh yields the instance copy, leaving the shared asset untouched.
            Mesh mesh = meshFilter.mesh;
            mesh.colors = colors;
            meshFilter.mesh = mesh;
        }
    }
}
