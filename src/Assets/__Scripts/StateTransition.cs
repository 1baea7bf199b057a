/*
 * Switches the state manager for the same enum type to state. This happens when Trigger is called,
 * or automatically timed seconds after enabling when timed is positive.
 */
using UnityEngine;

public class StateTransition<TStateEnum> : MonoBehaviour
{
    public TStateEnum state;
    public float timed;

    public void Trigger()
    {
        var stateManager = StateManager<TStateEnum>.Instance;
        if (stateManager) stateManager.TransitionToState(state);
    }

    void OnEnable()
    {
        if (timed > 0)
        {
            Invoke("Trigger", timed);
        }
    }

    void OnDisable()
    {
        // Cancelling the call keeps a deactivated object from switching the state later.
        CancelInvoke("Trigger");
    }
}
