/*
 * Manages the row of stat buttons used to pick a card stat. A click on a StatController records
 * the stat, highlights it and broadcasts it through GameEvents.OnPlayerStat. SetStat applies a
 * stat chosen elsewhere and locks the other buttons, and SetCard forces the Joker stat for joker
 * cards. The combat button shows whenever a stat other than None is in effect, and Select passes
 * the recorded stat to OnSelect listeners.
 */
using System;
using UnityEngine;

public class StatGroupController : MonoBehaviour
{
    #region Delegates and Events
    public event Action<eCardStat> OnSelect;
    #endregion
    #region Fields
    public CombatButton combatButton;
    public StatController[] statControllers;
    eCardStat selectedStat;
    #endregion
    #region Methods
    public void Reset()
    {
        // Returns to no selection, with every button locked and no joker state.
        combatButton.ShowButton(false);
        selectedStat = eCardStat.None;
       foreach (var statController in statControllers)
        {
            statController.Joker = false;
            statController.Locked = true;
            statController.Selected = false;
            statController.TutorialLocked = false;
        }
    }

    public void Select()
    {
        if (OnSelect != null)
        {
            OnSelect(selectedStat);
        }
    }

    /// <summary>
    /// A null card resets the group. Otherwise the method broadcasts the stat in effect without
    /// changing selectedStat.
    /// </summary>
    public void SetCard(Card card)
    {
        if (card == null)
        {
            Debug.Log("No card selected?");
            Reset();
            return;
        }

        // A joker card overrides the selection; for example, it broadcasts Joker even after
        // another stat was picked.
        var stat = card.type.Is(eCardType.Joker)
            ? eCardStat.Joker
            : selectedStat;
        GameEvents
            .OnPlayerStat
            .Invoke(stat);

        combatButton.ShowButton(stat != eCardStat.None);

        foreach (var statController in statControllers)
        {
            statController.Joker = (stat == eCardStat.Joker);
        }
    }

    public void SetStat(eCardStat stat)
    {
        selectedStat = stat;

        combatButton.ShowButton(selectedStat != eCardStat.None);
        
        foreach (var statController in statControllers)
        {
            statController.Joker = (selectedStat == eCardStat.Joker);
            // With None, every button is unlocked; otherwise every button except the matching stat
            // is locked.
            statController.Locked = stat != eCardStat.None && statController.stat != selectedStat;
            statController.TutorialLocked = stat != eCardStat.None && statController.stat != selectedStat;
            statController.Selected = statController.stat == selectedStat;
        }
    }

    void StatControllerOnSelect(StatController statController)
    {
        selectedStat = statController.stat;
        
        combatButton.ShowButton(selectedStat != eCardStat.None);

        foreach (var _statController in statControllers)
        {
            _statController.Selected = _statController.stat == selectedStat;
        }
        GameEvents
            .OnPlayerStat
            .Invoke(selectedStat);
    }
    #endregion
    #region Unity
    void OnDisable()
    {
        // Drops every listener, so OnSelect subscribers must subscribe again after the group is
        // re-enabled.
        OnSelect = null;
        foreach (var statController in statControllers)
            statController.OnSelect -= StatControllerOnSelect;
    }

    void OnEnable()
    {
        // Handlers are added on each enable and removed in OnDisable, so each click arrives only
        // once.
        foreach (var statController in statControllers)
            statController.OnSelect += StatControllerOnSelect;
    }
    #endregion
}
