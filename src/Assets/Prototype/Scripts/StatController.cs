/*
 * Turns clicks and submits on one stat button into an OnSelect call, which is skipped while the
 * button is a joker, locked, tutorial-locked or already selected. Each flag lives in its own
 * field, and its setter copies the value to an animator bool through a hashed parameter id, but
 * only while the animator is active and enabled.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class StatController : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
  #region Public Members
  public eCardStat stat;
  #region Private Members
  [Header("References")]
  public Animator animator;

  bool _joker;
  bool _locked;
  bool _tutorialLocked;
  bool _selected;
  #endregion
  public bool Joker
  {
    get { return _joker; }
    set
    {
      _joker = value;
      if (animator.isActiveAndEnabled) animator.SetBool(parameterJoker, value);
    }
  }

  public bool Locked
  {
    get { return _locked; }
    set
    {
      _locked = value;
      if (animator.isActiveAndEnabled) animator.SetBool(parameterLocked, value);
    }
  }

  /// <summary>
  /// Lock the stat ONLY IF the user is in the tutorial.
  /// </summary>
  public bool TutorialLocked
  {
    get { return _tutorialLocked; }
    set
    {
      _tutorialLocked = value;
      if (animator.isActiveAndEnabled) animator.SetBool(parameterTutorialLocked, value);
    }
  }
  public bool Selected
  {
    get { return _selected; }
    set
    {
      _selected = value;
      if (animator.isActiveAndEnabled) animator.SetBool(parameterSelected, value);
    }
  }
  #endregion
  #region Static Members
  /// <summary>
  /// Each parameter name is hashed once for the type, so the setters don't look up strings on every
  /// call.
  /// </summary>
  static int parameterJoker = Animator.StringToHash("Joker");
  static int parameterLocked = Animator.StringToHash("Locked");
  static int parameterTutorialLocked = Animator.StringToHash("TutorialLocked");
  static int parameterSelected = Animator.StringToHash("Selected");
  #endregion
  #region IPointerClickHandler
  /// <summary>
  /// Passing null works because OnSubmit never reads its event data, so a click goes through the
  /// same guard and sound as a submit.
  /// </summary>
  public void OnPointerClick(PointerEventData eventData)
  {
    // Force submit flag.
    OnSubmit(null);
  }
  #endregion
  #region ISubmitHandler
  public void OnSubmit(BaseEventData eventData)
  {
    // Ignore while locked (or is joker - users can't select joker).
    if (Locked || Selected || Joker || TutorialLocked)
      return;

    // With no subscriber, nothing happens and no sound plays.
    if (OnSelect != null)
    {
      AudioManager.Instance.ButtonSound(2); // Stat selection sound.
      OnSelect(this);
    }
  }
  #endregion
  #region Events
  public event Action<StatController> OnSelect;
  #endregion
  #region MonoBehaviour
  /// <summary>
  /// Assigning each property to itself pushes values that were set while the animator was inactive,
  /// since the setters skipped the animator then.
  /// </summary>
  void OnEnable() { Joker = Joker; Locked = Locked; TutorialLocked = TutorialLocked; Selected = Selected; }
  #endregion
}
