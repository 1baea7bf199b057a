using UnityEngine;

/// <summary>
/// Orients the transform towards the main camera.
/// </summary>
public class Billboard : MonoBehaviour
{
    private Quaternion offset;

    private void Awake()
    {
        // The rotation at wake-up is kept as an offset, so the authored tilt is preserved relative
        // to the camera.
        offset = transform.rotation;
    }

    private void OnWillRenderObject()
    {
        // Called for each camera that renders this object, so Camera.current is the camera drawing
        // it.
        transform.rotation = Camera.current.transform.rotation * offset;
    }
}
