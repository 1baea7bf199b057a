/*
 * Keeps the particle system in step with isPaused each frame. It pauses the system when the flag
 * is set, and plays it when the flag is clear and it is not already playing.
 */
using UnityEngine;

public class ParticleAttributeModifier : MonoBehaviour
{
    #region Fields
    public bool isPaused = false;
    public ParticleSystem particles;
    #endregion
    #region Unity
    void Update()
    {
        if (isPaused && !particles.isPaused)
        {
            particles.Pause();
        }
        else if (!isPaused && !particles.isPlaying)
        {
            particles.Play();
        }
    }
    #endregion
}
