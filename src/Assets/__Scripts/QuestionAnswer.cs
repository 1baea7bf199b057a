/*
 * One clickable answer slot of the question popup. Clicks and submit events both go through
 * OnSubmit, which reports the slot to OnSelect subscribers unless it is Disabled. The popup sets
 * the four state flags, and Update fades the background toward the colour of the highest-priority
 * flag that is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnumFlagsAttribute : PropertyAttribute
{ }

public class QuestionAnswer : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
    #region Delegates and Events
    /// <summary>
    /// Raised with this slot on a click or submit; nothing is raised when the slot is Disabled or
    /// has no subscriber.
    /// </summary>
    public event Action<QuestionAnswer> OnSelect;
    #endregion
    #region Properties
    public bool Correct { get; set; }
    public bool Disabled { get; set; }
    public bool Selected { get; set; }
    public bool Wrong { get; set; }
    #endregion
    #region Fields
    [Header("References")]
    public Image image;
    public Text text;
    #endregion
    #region Colors

    public Color normalColor = Color.white;
    public Color correctColor = Color.white;
    public Color disabledColor = Color.white;
    public Color selectedColor = Color.white;
    public Color wrongColor = Color.white;
    #endregion
    #region Methods
    public void Reset()
    {
        // Clears every flag, so Update fades the slot back to normalColor.
        Wrong = Selected = Disabled = Correct = false;
    }
    #endregion
    #region Unity
    public void OnPointerClick(PointerEventData eventData)
    {
        // Pointer clicks take the same path as keyboard or controller submit, so the Disabled
        // check and the sound apply to both.
        OnSubmit(null);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (!Disabled && OnSelect != null)
        {
            OnSelect(this);
            // The sound plays only after a subscriber has been called.
            AudioManager.Instance.ButtonSound(2);
        }
    }

    void Update()
    {
        // Priority is Correct, then Wrong, Selected and Disabled; for example, a slot that is both
        // Disabled and Correct shows correctColor.
        var color = Correct
            ? correctColor
            : Wrong
                ? wrongColor
                : Selected
                    ? selectedColor
                    : Disabled
                        ? disabledColor
                        : normalColor;

        // Unscaled time keeps this animating at time scale 0. At 60 fps t is about 0.17, so each
        // frame closes about a sixth of the remaining gap, and Lerp clamps t at 1 on long frames.
        image.color = Color.Lerp(image.color, color, Time.unscaledDeltaTime / 0.1f);
    }
    #endregion
}
