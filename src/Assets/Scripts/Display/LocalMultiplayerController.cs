/*
 * Drives one side of a local two-player card game: it answers the game's card and stat requests
 * through the shared gameplay UI and reacts to global GameEvents. The two selection coroutines
 * follow the same pattern. They enable input, wire each active CardController and the
 * StatGroupController to local handlers, poll frame by frame until a valid choice exists, unwire
 * everything, wait for the chosen card's animation and then report through the callback. Event
 * handlers pass lambdas to QueueEvent, returning either a coroutine (CoinToss, PlayerTurn, fight
 * text) or null. OnEnable and OnDisable pair every GameEvents subscription, so a disabled
 * controller reacts to none of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalMultiplayerController : DisplayController
{
    [Header("LocalMultiplayerController")]
    public bool uiControl;
    /// <summary>
    /// Seconds held after the coin animation's first state ends and before the trigger that reveals
    /// which player leads.
    /// </summary>
    public float coinTossDelay;

    [Header("References")]
    public Animator coinToss;
    public Button swapButton;
    public GameplayUI gameplayUI;
    public StatGroupController statGroupController;

    protected override void CardControllerOnSelect(CardController cardController)
    {
        DebugLog(nameof(CardControllerOnSelect));
        base.CardControllerOnSelect(cardController);
        // After the base selection handling, the stat panel is pointed at the newly chosen card so
        // it always shows the current pick.
        statGroupController.SetCard(cardController.Card);
    }

    private void OnButtonSwap()
    {
        // Picks the first controller in list order whose Position is above 1 and routes it through
        // the normal select handler; if none matches, the button does nothing.
        CardController swapController = cardControllers.Find(_controller => _controller.Position > 1);
        if (swapController != null)
        {
            CardControllerOnSelect(swapController);
        }
    }

    /// <summary>
    /// Runs three animator stages in order: intro, result, then hide. Each stage waits for the
    /// animation before moving on, and the object is deactivated only after the hide stage
    /// finishes.
    /// </summary>
    protected virtual IEnumerator CoinToss(IPlayerController player)
    {
        coinToss.gameObject.SetActive(true);
        yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
        yield return new WaitForSeconds(coinTossDelay);
        // Reference comparison: this controller counts as player one only when it is the player
        // passed in; any other player gets the "PlayerTwo" trigger.
        coinToss.SetTrigger(player == this ? "PlayerOne" : "PlayerTwo");
        yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
        coinToss.SetTrigger("Hide");
        yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
        coinToss.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Shows the player swap prompt, pauses 1 second, then blocks until Coroutines.WaitForInput
    /// finishes. It then clears the prompt, pauses 0.5 seconds more and leaves the turn indicator
    /// on the acting player.
    /// </summary>
    private IEnumerator PlayerTurn(IPlayerController player)
    {
        gameplayUI.SwapPlayer(player == this ? eTurnIndicator.Player1 : eTurnIndicator.Player2);
        yield return new WaitForSeconds(1f);
        // Lets the players physically hand over the device before the next turn's cards are
        // revealed.
        yield return StartCoroutine(Coroutines.WaitForInput());
        gameplayUI.SwapPlayer(eTurnIndicator.None);
        yield return new WaitForSeconds(0.5f);
        gameplayUI.TurnIndicator(player == this ? eTurnIndicator.Player1 : eTurnIndicator.Player2);
    }

    /// <summary>
    /// The stat is fixed by the caller, so only a card is needed. The stat panel's OnSelect acts as
    /// the confirm signal, and its argument is ignored.
    /// </summary>
    protected override IEnumerator OnSelectCard(eCardStat stat, Action<Card> onComplete)
    {
        DebugLog("[OnSelectCard]");
        bool selecting = true;
        List<CardController> activeCards = cardControllers.FindAll(CardController.FindActive);
        CardController selectedCard = activeCards.Find(CardController.FindSelected);
        gameplayUI.Selection(true);
        statGroupController.SetStat(stat);
        statGroupController.SetCard(selectedCard == null ? null : selectedCard.Card);

        // Captured by the loop below. Clearing the flag is the only way the polling wait ends.
        Action<eCardStat> onSelect = _ =>
        {
            selecting = false;
        };

        // The swap button is enabled only with two or more active cards. It is switched off and
        // its listener removed unconditionally afterward; removing a listener that was never added
        // leaves the list unchanged.
        if (activeCards.Count > 1)
        {
            swapButton.interactable = true;
            swapButton.onClick.AddListener(OnButtonSwap);
        }

        statGroupController.OnSelect += onSelect;
        foreach (CardController cardController in activeCards)
        {
            cardController.OnSelect += CardControllerOnSelect;
            cardController.Show = true;
        }
        // Each confirm press ends the inner wait, then the selected card is looked up again. If no
        // card is selected yet, the flag is reset and the loop waits for another press.
        do
        {
            selecting = true;

            while (selecting)
            {
                yield return null;
            }

            // Selection state is read from the controllers themselves, so a pick made through a
            // card tap or the swap button both count.
            selectedCard = activeCards.Find(CardController.FindSelected);
        }
        while(selectedCard == null);

        gameplayUI.Selection(false);

        swapButton.interactable = false;
        // Handlers are detached before the animation wait so that taps made during it cannot
        // change the chosen card.
        swapButton.onClick.RemoveListener(OnButtonSwap);

        statGroupController.OnSelect -= onSelect;
        activeCards.ForEach(controller =>
        {
            controller.OnSelect -= CardControllerOnSelect;
        });

        // The cards stay shown until the chosen card's animation ends, and are hidden only after
        // that.
        yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));
        activeCards.ForEach(controller => controller.Show = false);

        onComplete.Invoke(selectedCard.Card);
        yield break;
    }

    /// <summary>
    /// Like OnSelectCard, but the stat comes from the panel's OnSelect argument, starting from
    /// eCardStat.None.
    /// </summary>
    protected override IEnumerator OnSelectCardAndStat(Action<Card, eCardStat> onComplete)
    {
        DebugLog("[OnSelectCardAndStat]");
        bool selecting = true;
        eCardStat selectedStat = eCardStat.None;
        List<CardController> activeCards = cardControllers.FindAll(CardController.FindActive);
        CardController selectedCard = activeCards.Find(CardController.FindSelected);
        gameplayUI.Selection(true);
        statGroupController.SetStat(selectedStat);
        statGroupController.SetCard(selectedCard == null ? null : selectedCard.Card);
        
        // Stores whichever stat the panel reports, which can be overwritten below for a Joker.
        Action<eCardStat> onSelect = stat =>
        {
            selecting = false;
            selectedStat = stat;
        };

        if (activeCards.Count > 1)
        {
            swapButton.interactable = true;
            swapButton.onClick.AddListener(OnButtonSwap);
        }

        statGroupController.OnSelect += onSelect;
        foreach (CardController cardController in activeCards)
        {
            cardController.OnSelect += CardControllerOnSelect;
            cardController.Show = true;
        }
        do
        {
            selecting = true;

            while (selecting)
            {
                yield return null;
            }

            selectedCard = activeCards.Find(CardController.FindSelected);
            // A Joker card forces the Joker stat whatever was pressed. The loop exits only when
            // both a card and a stat other than None are set, so a press with no card, or with a
            // None stat on a normal card, waits again.
            if (selectedCard != null && selectedCard.Card.type.Is(eCardType.Joker))
            {
                selectedStat = eCardStat.Joker;
            }
        }
        while(selectedStat == eCardStat.None || selectedCard == null);
        
        gameplayUI.Selection(false);

        swapButton.interactable = false;
        swapButton.onClick.RemoveListener(OnButtonSwap);

        statGroupController.OnSelect -= onSelect;
        activeCards.ForEach(controller =>
        {
            controller.OnSelect -= CardControllerOnSelect;
        });

        yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));
        activeCards.ForEach(controller => controller.Show = false);

        onComplete.Invoke(selectedCard.Card, selectedStat);
        yield break;
    }

    private void OnBattleBegin()
    {
        // Clears selection and turn indicators, then queues the "Ready" fight text as a coroutine.
        if (uiControl) QueueEvent(() =>
        {
            gameplayUI.Selection(false);
            gameplayUI.TurnIndicator(eTurnIndicator.None);
            return gameplayUI.FightText(eFightText.Ready).ToIEnumerator();
        });
    }

    private void OnBattleDraw(List<IPlayerController> players)
    {
        if (uiControl) QueueEvent(() =>
        {
            return gameplayUI.FightText(eFightText.Draw).ToIEnumerator();
        });
    }

    private void OnBattleReady()
    {
        if (uiControl) QueueEvent(() =>
        {
            return gameplayUI.FightText(eFightText.Fight).ToIEnumerator();
        });
    }

    private void OnGameBegin()
    {
        // Also called directly from OnEnable, so the UI starts hidden and reset even before the
        // first OnGameBegin event.
        if (!uiControl) return;
        coinToss.gameObject.SetActive(false);
        swapButton.interactable = false;
        statGroupController.Reset();
        gameplayUI.Selection(false);
        gameplayUI.SwapPlayer(eTurnIndicator.None);
        gameplayUI.TurnIndicator(eTurnIndicator.None);
    }

    private void OnGameEnd()
    {
        QueueEvent(() =>
        {
            DebugLog("[OnGameEnd]");
            return null;
        });
    }

    private void OnGameOver(List<IPlayerController> players)
    {
        QueueEvent(() =>
        {
            DebugLog("[OnGameOver]");
            foreach (CardController controller in cardControllers)
            {
                controller.ResetCard();
            }
            // The players list sent with the event decides the screen: Player1 when it contains
            // this controller, otherwise Player2.
            if (uiControl) gameplayUI.ResultScreen(players.Contains(this) ? eResultScreen.Player1 : eResultScreen.Player2);
            return null;
        });
    }

    private void OnPlayerLeader(IPlayerController player)
    {
        if (uiControl) QueueEvent(() =>
        {
            return CoinToss(player);
        });
    }

    private void OnPlayerCardSelect(IPlayerController player, Card card)
    {
        if (uiControl) QueueEvent(() =>
        {
            gameplayUI.TurnIndicator(eTurnIndicator.None);
            return null;
        });
    }

    private void OnPlayerTurn(IPlayerController player)
    {
        if (uiControl) QueueEvent(() =>
        {
            return PlayerTurn(player);
        });
    }

    private void OnRoundBegin()
    {
        if (uiControl) QueueEvent(() =>
        {
            statGroupController.Reset();
            return null;
        });
    }

    private void OnRoundEnd()
    {
        if (uiControl) QueueEvent(() =>
        {
            statGroupController.Reset();
            return null;
        });
    }

    private void OnRoundStatUpdate(eCardStat stat)
    {
        if (uiControl) QueueEvent(() =>
        {
            statGroupController.SetStat(stat);
            return null;
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The Unity object checks skip references that are unassigned or already destroyed when
        // the component is disabled.
        if (coinToss) coinToss.gameObject.SetActive(false);
        if (swapButton) swapButton.interactable = false;
        if (swapButton) swapButton.onClick.RemoveListener(OnButtonSwap);
        GameEvents.OnBattleBegin -= OnBattleBegin;
        GameEvents.OnBattleDraw -= OnBattleDraw;
        GameEvents.OnBattleReady -= OnBattleReady;
        GameEvents.OnGameBegin -= OnGameBegin;
        GameEvents.OnGameEnd -= OnGameEnd;
        GameEvents.OnGameOver -= OnGameOver;
        GameEvents.OnPlayerLeader -= OnPlayerLeader;
        GameEvents.OnPlayerCardSelect -= OnPlayerCardSelect;
        GameEvents.OnPlayerTurn -= OnPlayerTurn;
        GameEvents.OnRoundBegin -= OnRoundBegin;
        GameEvents.OnRoundEnd -= OnRoundEnd;
        GameEvents.OnRoundStatUpdate -= OnRoundStatUpdate;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The UI is reset before subscribing, so the first GameEvents callbacks act on the reset
        // state.
        OnGameBegin();
        GameEvents.OnBattleBegin += OnBattleBegin;
        GameEvents.OnBattleDraw += OnBattleDraw;
        GameEvents.OnBattleReady += OnBattleReady;
        GameEvents.OnGameBegin += OnGameBegin;
        GameEvents.OnGameEnd += OnGameEnd;
        GameEvents.OnGameOver += OnGameOver;
        GameEvents.OnPlayerLeader += OnPlayerLeader;
        GameEvents.OnPlayerCardSelect += OnPlayerCardSelect;
        GameEvents.OnPlayerTurn += OnPlayerTurn;
        GameEvents.OnRoundBegin += OnRoundBegin;
        GameEvents.OnRoundEnd += OnRoundEnd;
        GameEvents.OnRoundStatUpdate += OnRoundStatUpdate;
    }
}
