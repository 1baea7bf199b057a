/*
 * Turns a combat button's clicks on or off by toggling interactable, without hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatButton : MonoBehaviour
{
    #region Fields
    [Header("References")]
    public Button button;
    #endregion
    #region Methods
    public void ShowButton(bool show)
    {
        button.interactable = show;
    }
    #endregion
}
