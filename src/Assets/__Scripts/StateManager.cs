/*
 * Drives an Animator from an enum. Each enum value has a bool parameter of the same name, and a
 * transition clears them all before setting the one for the new state. One instance per enum type
 * is kept as Instance: Awake sets it up, OnEnable jumps to defaultState, and OnDisable hides the
 * canvases of direct children.
 */
using System;
using UnityEngine;

public class StateManager<TStateEnum> : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// Static per closed generic type, so each enum has its own singleton.
    /// </summary>
    public static StateManager<TStateEnum> Instance { get; private set; }
    public TStateEnum State
    {
        get { return _state; }
        private set
        {
            _state = value;
            // Listeners hear the new state before its animator bool is set.
            if (OnStateChange != null) OnStateChange(_state);
        }
    }
    #endregion
    #region Delegates and Events
    public Action<TStateEnum> OnStateChange;
    #endregion
    #region Fields
    [Header("References")]
    public Animator animator;
    TStateEnum _state;
    string[] stateNames;
    public TStateEnum defaultState = default(TStateEnum);
    #endregion
    #region Methods
    public void JumpToState(TStateEnum state)
    {
        ResetParameters();
        // Differs from a transition only by also firing the Initialize trigger.
        animator.SetTrigger("Initialize");
        TransitionToState(state);
    }

    public void TransitionToState(TStateEnum state)
    {
        ResetParameters();
        // Needs an animator bool named exactly like the enum value, for example "Settings" for
        // UIStateManager.eState.Settings.
        animator.SetBool(Enum.GetName(typeof(TStateEnum), State = state), true);
    }

    void Initialize()
    {
        // Filled once here; ResetParameters depends on it, so Awake must run before any
        // transition.
        stateNames = Enum.GetNames(typeof(TStateEnum));

        // The animator's object is switched off while the child canvases are hidden, and switched
        // back on afterwards.
        animator.gameObject.SetActive(false);
        ResetCanvases();
        animator.gameObject.SetActive(true);
    }

    void ResetCanvases()
    {
        // Only direct children that have a CanvasGroup are hidden.
        foreach (Transform child in transform)
        {
            var canvasGroup = child.GetComponent<CanvasGroup>();
            if (canvasGroup)
            {
                canvasGroup.alpha = 0;
                canvasGroup.gameObject.SetActive(false);
            }
        }
    }

    void ResetParameters()
    {
        for (int i = 0; i < stateNames.Length; i++)
        {
            animator.SetBool(stateNames[i], false);
        }
    }
    #endregion
    #region Unity
    void Awake()
    {
        // Checked at run time because the type parameter has no enum constraint.
        if (!typeof(TStateEnum).IsEnum) throw new NotSupportedException("'TStateEnum' must be of type 'System.Enum'");

        if (Instance == null)
        {
            Instance = this;
            Initialize();
        }
        else if (Instance != this)
        {
            // A duplicate is disabled and its component removed, leaving the first instance in
            // charge.
            enabled = false;
            Destroy(this);
        }
    }

    void OnDisable()
    {
        ResetCanvases();
    }

    void OnEnable()
    {
        JumpToState(defaultState);
    }
    #endregion
}
