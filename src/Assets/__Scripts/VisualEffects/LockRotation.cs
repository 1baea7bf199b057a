/*
 * In each LateUpdate, after other updates have moved the object, replaces its world rotation with
 * the fixed Euler angles in rotation.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour {
    #region Fields
    public Vector3 rotation;
    #endregion
    #region Unity
    void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(rotation);
    }
    #endregion
}
