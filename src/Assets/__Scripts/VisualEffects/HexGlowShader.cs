/*
 * Flashes a glow material on an image at random intervals. After a random delay of 1 to 15 seconds
 * the material is applied. About 3 seconds later it is removed and a new delay is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class HexGlowShader : MonoBehaviour
{
    #region Variables and References
    public Material material;
    float time;
    public Image image;
    #endregion
    #region Methods
    void _Reset()
    {
        image.material = null;
        // The negative start value counts up to zero as the delay; for example, -4 shows the glow
        // after 4 s and removes it once time passes 3.
        time = -Random.Range(1f, 15f);
    }
    #endregion
    #region Unity
    void OnDisable()
    {
        image.material = null;
    }

    void OnEnable()
    {
        _Reset();
    }

    void Update()
    {
        time += Time.deltaTime;

        if (time > 3)
        {
            _Reset();
        }
        else if(time > 0)
        {
            image.material = material;
        }
    }
    #endregion
}
