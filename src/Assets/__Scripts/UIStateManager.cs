/*
 * Concrete state manager for the menu screens; its Animator needs one bool per eState name.
 */
using UnityEngine;

public class UIStateManager : StateManager<UIStateManager.eState>
{
    #region Nested Types
    public enum eState
    {
        MainMenu, Settings, About, Loading, Game, Cards
    }
    #endregion
}
