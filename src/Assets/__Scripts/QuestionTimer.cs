/*
 * Counts down a question's time limit in unscaled time, shows the whole seconds left, and shrinks
 * a bar from both sides toward its centre. The component's enabled flag is its running state:
 * SetTimer enables it only for a positive time. Enabling or disabling the component fades the bar
 * and text in or out. On reaching zero, it disables itself and reports the timeout to the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestionTimer : MonoBehaviour
{
    #region References
    [Header("References")]
    public QuestionPopup questionPopup;
    public RectTransform imageTransform;
    public Text text;
    #endregion
    #region Timer
    public float TimerDuration { get; private set; }
    public float TimerRemaining { get; private set; }

    public void SetTimer(float time)
    {
        TimerRemaining = TimerDuration = time;
        // A zero or negative time leaves Update off, which also keeps the ratio from dividing by
        // zero.
        enabled = TimerRemaining > 0;
    }

    public void StopTimer()
    {
        // Any negative value stops the timer, and the resulting disable fades the display out.
        SetTimer(-1);
    }
    #endregion
    #region Unity
    void OnDisable()
    {
        var backgroundImage = imageTransform.GetComponent<Image>();

        backgroundImage.CrossFadeAlpha(0, 0.5f, true);
        text.CrossFadeAlpha(0, 0.5f, true);
    }

    void OnEnable()
    {
        var backgroundImage = imageTransform.GetComponent<Image>();

        backgroundImage.CrossFadeAlpha(1, 0.5f, true);
        text.CrossFadeAlpha(1, 0.5f, true);
    }

    void Update()
    {
        TimerRemaining = Mathf.Max(0, TimerRemaining - Time.unscaledDeltaTime);
        // Formats with no decimals; for example, 4.6 s shows as "5".
        text.text = TimerRemaining.ToString("0");

        // For example, with a 10 s duration and 5 s remaining, the ratio is 0.5 and the anchors
        // sit at 0.25 and 0.75.
        var ratio = TimerRemaining / TimerDuration;

        var anchorMax = imageTransform.anchorMax;
        anchorMax.x = 0.5f + ratio * 0.5f;

        var anchorMin = imageTransform.anchorMin;
        anchorMin.x = 0.5f - ratio * 0.5f;

        imageTransform.anchorMax = anchorMax;
        imageTransform.anchorMin = anchorMin;
        
        if (TimerRemaining <= 0)
        {
            // Disabling first means OnTimeout is called once per countdown.
            enabled = false;
            questionPopup.OnTimeout();
        }
    }
    #endregion
}
