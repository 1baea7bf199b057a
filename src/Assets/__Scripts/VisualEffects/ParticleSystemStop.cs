/*
 * Stops the linked particle system each time this component is enabled.
 */
using UnityEngine;

public class ParticleSystemStop : MonoBehaviour
{
    #region Fields
    public ParticleSystem particles;
    #endregion
    #region Unity
    void OnDisable()
    {
        enabled = false;
    }

    void OnEnable()
    {
        particles.Stop();
    }
    #endregion
}
