/*
 * Each frame, and in the editor too, sizes the camera so a halfWidth by halfHeight area stays
 * visible; at aspect 0.5625, 5.4 / 0.5625 = 9.6.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class Camera2D : MonoBehaviour
{
    private Camera camera;
    public float halfWidth = 5.4f;
    public float halfHeight = 9.6f;

    void OnEnable()
    {
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        camera.orthographicSize = Mathf.Max(halfWidth / camera.aspect, halfHeight);
    }
}
