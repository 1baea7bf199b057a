/*
 * Writes a burn-out amount to the material's _BurnOut property every frame. With a positive time,
 * the amount rises linearly from 0 after enabling; otherwise the burnOut field is written as it
 * stands. Enabling and disabling both reset the amount to 0.
 */
using UnityEngine;

public class ShaderBurnOut : MonoBehaviour
{
    #region Shader Fields
    public float time;
    public float burnOut;
    public Material material;
    #endregion

    #region Private Fields
    float elapsedTime;
    #endregion
    #region Unity
    void OnDisable()
    {
        material.SetFloat("_BurnOut", burnOut = 0);
    }

    void OnEnable()
    {
        elapsedTime = 0f;
        material.SetFloat("_BurnOut", burnOut = 0);
    }

    void Update()
    {
        if (time > 0)
        {
            elapsedTime += Time.deltaTime;
            // Not clamped: with time 2, after 3 s it writes 1.5.
            material.SetFloat("_BurnOut", burnOut = elapsedTime / time);
        }
        else
        {
            material.SetFloat("_BurnOut", burnOut);
        }
    }
    #endregion
}
