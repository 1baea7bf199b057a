/*
 * Concrete, non-generic transition component for UIStateManager screens.
 */
using UnityEngine;

public class UIStateTransition : StateTransition<UIStateManager.eState>
{ }
