/*
 * On enable, resizes a quad either to a fixed size or to just over the camera's visible area. It
 * also sets UVs so a texture repeats every tileSize screen pixels, centred on UV 0.5. This works
 * on an instance copy of the mesh, which disabling destroys before restoring the shared mesh.
 */
using UnityEngine;

public class QuadTiled : MonoBehaviour
{
    [Tooltip("Make 0 to use screen size")]
    public float size;
    [Tooltip("Pixels")]
    public int tileSize;
    Mesh sharedMesh = null;
    [Header("References")]
    public MeshFilter meshFilter;
    public Camera camera;

    void OnDisable()
    {
        if (meshFilter != null && sharedMesh != null)
        {
            Destroy(meshFilter.mesh);
            meshFilter.mesh = sharedMesh;
            sharedMesh = null;
        }
    }

    void OnEnable()
    {
        if (meshFilter != null)
        {
            if (sharedMesh == null)
            {
                sharedMesh = meshFilter.sharedMesh;
            }
            Vector2 realSize = Vector2.zero;
            // Finds the visible world size at the quad: twice orthographicSize for an orthographic
            // camera, or 2·d·tan(fov/2) for a perspective one, where d is the distance to the
            // camera. For example, a fov of 60 at distance 10 gives about 11.5 units high.
            if (camera.orthographic)
            {
                realSize.y = camera.orthographicSize * 2;
                realSize.x = realSize.y * camera.aspect;
            }
            else
            {
                float distance = Vector3.Distance(transform.position, camera.transform.position);
                realSize.y = 2 * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
                realSize.x = realSize.y * camera.aspect;
            }

            // Screen pixels per world unit vertically, e.g. 1920 / 11.5 ≈ 167.
            float pixelsPerUnit = camera.pixelHeight / realSize.y;

            Mesh mesh = meshFilter.mesh;
            Vector3[] vertices = mesh.vertices;
            Vector2[] uvs = mesh.uv;

            if (size == 0)
            {
                // Grows the fill 5% past the visible area.
                realSize *= 1.05f;
                // Sets corners in the order bottom-left, top-right, bottom-right, top-left, which
                // must match the mesh's vertex order.
                vertices[0] = new Vector3(-realSize.x / 2, -realSize.y / 2, 0);
                vertices[1] = new Vector3(realSize.x / 2, realSize.y / 2, 0);
                vertices[2] = new Vector3(realSize.x / 2, -realSize.y / 2, 0);
                vertices[3] = new Vector3(-realSize.x / 2, realSize.y / 2, 0);
            }
            else
            {
                vertices[0] = new Vector3(-size / 2, -size / 2, 0);
                vertices[1] = new Vector3(size / 2, size / 2, 0);
                vertices[2] = new Vector3(size / 2, -size / 2, 0);
                vertices[3] = new Vector3(-size / 2, size / 2, 0);
            }

            mesh.vertices = vertices;

            // Snaps each corner to a whole pixel before dividing by tileSize; x = -3 at 167
            // px/unit with tileSize 64 gives 0.5 - 501/64 ≈ -7.33.
            uvs[0] = new Vector2(0.5f + Mathf.Ceil(vertices[0].x * pixelsPerUnit) / tileSize, 0.5f + Mathf.Ceil(vertices[0].y * pixelsPerUnit) / tileSize);
            uvs[1] = new Vector2(0.5f + Mathf.Ceil(vertices[1].x * pixelsPerUnit) / tileSize, 0.5f + Mathf.Ceil(vertices[1].y * pixelsPerUnit) / tileSize);
            uvs[2] = new Vector2(0.5f + Mathf.Ceil(vertices[2].x * pixelsPerUnit) / tileSize, 0.5f + Mathf.Ceil(vertices[2].y * pixelsPerUnit) / tileSize);
            uvs[3] = new Vector2(0.5f + Mathf.Ceil(vertices[3].x * pixelsPerUnit) / tileSize, 0.5f + Mathf.Ceil(vertices[3].y * pixelsPerUnit) / tileSize);

            mesh.uv = uvs;
            meshFilter.mesh = mesh;
        }
    }
}
