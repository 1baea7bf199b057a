/*
 * Drives the human side of a single-player card game. It handles the card and stat requests from
 * the game, keeps the shared UI in step with GameEvents, and opens a question popup every few
 * rounds. The selection coroutines poll frame by frame until the stat panel's OnSelect confirms a
 * valid pick, then detach their handlers, wait for the card animation and report through the
 * callback. Most event handlers pass lambdas to QueueEvent. OnBattleBegin and OnGameBegin instead
 * act immediately. The swap button keeps its listener for the whole enabled lifetime, and only its
 * interactable flag changes during a selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerController : DisplayController
{
    [Header("SinglePlayerController")]
    public float coinTossDelay;
    /// <summary>
    /// Number of rounds between in-game questions. It also reloads the countdown when a game begins
    /// and after each question.
    /// </summary>
    public int roundsPerQuestion;
    /// <summary>
    /// Countdown decremented by RoundEnd. A question opens when it reaches exactly 0.
    /// </summary>
    private int roundsUntillQuestion;

    [Header("References")]
    public Animator coinToss;
    public Button swapButton;
    public GameplayUI gameplayUI;
    public QuestionPopup questionPopup;
    public StatGroupController statGroupController;

    protected override void CardControllerOnSelect(CardController cardController)
    {
        DebugLog(nameof(CardControllerOnSelect));
        base.CardControllerOnSelect(cardController);
        statGroupController.SetCard(cardController.Card);
    }

    private void OnButtonSwap()
    {
        // Selects the first controller in list order with Position above 1, using the same path as
        // a card tap.
        CardController swapController = cardControllers.Find(_controller => _controller.Position > 1);
        if (swapController != null)
        {
            CardControllerOnSelect(swapController);
        }
    }

    protected virtual IEnumerator CoinToss(IPlayerController player)
    {
        coinToss.gameObject.SetActive(true);
        yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
        yield return new WaitForSeconds(coinTossDelay);
        // Player one when the passed player is this very controller; any other player gets
        // "PlayerTwo".
        coinToss.SetTrigger(player == this ? "PlayerOne" : "PlayerTwo");
        yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
        coinToss.SetTrigger("Hide");
        yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
        coinToss.gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Clears the stat panel, then counts down. With roundsPerQuestion = 3, rounds one and two
    /// leave 2 and 1, and round three hits 0, reloads 3 and opens the popup. A value of 0 or less
    /// drives the counter below zero, so no question ever appears.
    /// </summary>
    private IEnumerator RoundEnd()
    {
        statGroupController.Reset();
        roundsUntillQuestion--;
        // Only the exact-zero case triggers a question, so the reload just below must happen
        // before the next countdown.
        if (roundsUntillQuestion == 0)
        {
            roundsUntillQuestion = roundsPerQuestion;
            bool answered = false;
            Action<bool> onAnswered = correct =>
            {
                answered = true;
            };
            questionPopup.OnAnswered += onAnswered;
            questionPopup.Open(eQuestionType.InGame);
            // The answer's correctness is ignored. Any answer ends the wait, and the handler is
            // removed afterward so later popups don't touch this captured flag.
            while (!answered)
            {
                yield return null;
            }
            questionPopup.OnAnswered -= onAnswered;
        }
    }

    /// <summary>
    /// The stat is given by the caller, so the panel's OnSelect only confirms, and its argument is
    /// discarded.
    /// </summary>
    protected override IEnumerator OnSelectCard(eCardStat stat, Action<Card> onComplete)
    {
        DebugLog("[OnSelectCard]");
        bool selecting = true;
        List<CardController> activeCards = cardControllers.FindAll(CardController.FindActive);
        CardController selectedCard = activeCards.Find(CardController.FindSelected);
        statGroupController.SetStat(stat);
        statGroupController.SetCard(selectedCard == null ? null : selectedCard.Card);
        
        Action<eCardStat> onSelect = _ =>
        {
            selecting = false;
        };

        // With a single active card there is nothing to swap, so the button stays off.
        if (activeCards.Count > 1)
        {
            swapButton.interactable = true;
        }

        activeCards.ForEach(controller =>
        {
            controller.OnSelect += CardControllerOnSelect;
        });

        statGroupController.OnSelect += onSelect;
        // Resets the flag on each pass, waits frame by frame for a confirm, then re-reads the
        // selected card. The loop repeats until some active card is selected.
        do
        {
            selecting = true;

            while (selecting)
            {
                yield return null;
            }

            selectedCard = activeCards.Find(CardController.FindSelected);
        }
        while(selectedCard == null);
        swapButton.interactable = false;

        activeCards.ForEach(controller =>
        {
            controller.OnSelect -= CardControllerOnSelect;
        });

        statGroupController.OnSelect -= onSelect;
        // The card handlers are already detached, so taps during the animation cannot change the
        // card passed to onComplete.
        yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));

        onComplete.Invoke(selectedCard.Card);
        yield break;
    }

    /// <summary>
    /// Needs both a card and a stat. The stat starts as None and takes whatever the panel reports.
    /// </summary>
    protected override IEnumerator OnSelectCardAndStat(Action<Card, eCardStat> onComplete)
    {
        DebugLog("[OnSelectCardAndStat]");
        bool selecting = true;
        eCardStat selectedStat = eCardStat.None;
        List<CardController> activeCards = cardControllers.FindAll(CardController.FindActive);
        CardController selectedCard = activeCards.Find(CardController.FindSelected);
        statGroupController.SetStat(selectedStat);
        statGroupController.SetCard(selectedCard == null ? null : selectedCard.Card);

        Action<eCardStat> onSelect = stat =>
        {
            selecting = false;
            selectedStat = stat;
        };

        if (activeCards.Count > 1)
        {
            swapButton.interactable = true;
        }

        activeCards.ForEach(controller =>
        {
            controller.OnSelect += CardControllerOnSelect;
        });

        statGroupController.OnSelect += onSelect;
        do
        {
            selecting = true;

            while (selecting)
            {
                yield return null;
            }

            selectedCard = activeCards.Find(CardController.FindSelected);
            // A Joker forces the Joker stat. The loop stops only when a card is selected and the
            // stat is not None.
            if (selectedCard != null && selectedCard.Card.type.Is(eCardType.Joker))
            {
                selectedStat = eCardStat.Joker;
            }
        }
        while(selectedStat == eCardStat.None || selectedCard == null);
        swapButton.interactable = false;

        activeCards.ForEach(controller =>
        {
            controller.OnSelect -= CardControllerOnSelect;
        });

        statGroupController.OnSelect -= onSelect;

        yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));

        onComplete.Invoke(selectedCard.Card, selectedStat);
        yield break;
    }
    
    /// <summary>
    /// Runs directly, not through QueueEvent, so the indicators change as soon as the event is
    /// raised.
    /// </summary>
    private void OnBattleBegin()
    {
        gameplayUI.Selection(false);
        gameplayUI.TurnIndicator(eTurnIndicator.None);
    }

    private void OnBattleDraw(List<IPlayerController> players)
    {
        QueueEvent(() =>
        {
            return gameplayUI.FightText(eFightText.Draw).ToIEnumerator();
        });
    }

    private void OnBattleReady()
    {
        QueueEvent(() =>
        {
            return gameplayUI.FightText(eFightText.Fight).ToIEnumerator();
        });
    }

    private void OnGameBegin()
    {
        coinToss.gameObject.SetActive(false);
        swapButton.interactable = false;

        // Reloads the question countdown so each game starts a full roundsPerQuestion interval.
        roundsUntillQuestion = roundsPerQuestion;
        statGroupController.Reset();
        gameplayUI.Selection(false);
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
            // "You" when the players list from the event contains this controller, otherwise the
            // opponent's result.
            gameplayUI.ResultScreen(players.Contains(this) ? eResultScreen.You : eResultScreen.BacteriaBot);
            return null;
        });
    }

    private void OnPlayerLeader(IPlayerController player)
    {
        QueueEvent(() =>
        {
            return CoinToss(player);
        });
    }

    private void OnPlayerCardSelect(IPlayerController player, Card card)
    {
        QueueEvent(() =>
        {
            gameplayUI.TurnIndicator(eTurnIndicator.None);
            return null;
        });
    }

    private void OnPlayerTurn(IPlayerController player)
    {
        QueueEvent(() =>
        {
            // Card selection is enabled only on this controller's own turn, and the indicator
            // shows Player1 or AI.
            bool isMe = player == this;
            gameplayUI.Selection(isMe);
            gameplayUI.TurnIndicator(isMe ? eTurnIndicator.Player1 : eTurnIndicator.AI);
            return null;
        });
    }

    private void OnRoundBegin()
    {
        QueueEvent(() =>
        {
            statGroupController.Reset();
            return null;
        });
    }

    private void OnRoundEnd()
    {
        QueueEvent(() =>
        {
            // Returns the RoundEnd coroutine, so a pending question popup can hold up whatever
            // QueueEvent runs next.
            return RoundEnd();
        });
    }

    private void OnRoundStatUpdate(eCardStat stat)
    {
        QueueEvent(() =>
        {
            statGroupController.SetStat(stat);
            return null;
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (coinToss) coinToss.gameObject.SetActive(false);
        if (swapButton) swapButton.interactable = false;
        // Matches the AddListener in OnEnable, so repeated enable and disable cycles do not stack
        // listeners.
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
        OnGameBegin();
        // Added once per enable rather than per selection. During selection the interactable flag
        // alone gates the button.
        swapButton.onClick.AddListener(OnButtonSwap);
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
