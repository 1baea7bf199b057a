/*
 * Each frame paints the button background white while the StatController on the same object is
 * locked or tutorial-locked. Otherwise it restores the colour captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockedColor : MonoBehaviour
{
    #region Fields
    public Image buttonBackground;
    StatController thisStatController;
    Color buttonInitialColor;
    #endregion
    void Awake()
    {
        // Captured once, so any later colour change made while unlocked is overwritten with this
        // value.
        buttonInitialColor = buttonBackground.color; 
        thisStatController = gameObject.GetComponent<StatController>();
    }

    void Update()
    {
        if (thisStatController.Locked || thisStatController.TutorialLocked) 
        {
            buttonBackground.color = Color.white;
        }
        else
        {
            buttonBackground.color = buttonInitialColor;
        }
    }
}
