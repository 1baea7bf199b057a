/*
 * Enables the GameManager while this object is active and disables it when the object is
 * deactivated; without a reference it does nothing.
 */
using UnityEngine;

public class RoundBeginManager : MonoBehaviour {
    #region Fields
    public GameManager gameManager;
    #endregion
    #region Unity
    void OnEnable()
    {
        if (gameManager != null)
        {
            gameManager.enabled = true;
        }
    }

    void OnDisable()
    {
        if (gameManager != null)
        {
            gameManager.enabled = false;
        }
    }
    #endregion
}
