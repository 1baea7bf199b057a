/*
 * On each enable, activates every object in enable and then deactivates every object in disable,
 * so an object listed in both ends up inactive.
 */
using UnityEngine;

public class GameObjectReset : MonoBehaviour
{
    #region Fields
    public GameObject[] enable;
    public GameObject[] disable;
    #endregion
    #region Unity
    void OnEnable()
    {
        foreach (var item in enable)
        {
            item.SetActive(true);
        }

        foreach (var item in disable)
        {
            item.SetActive(false);
        }
    }
    #endregion
}
