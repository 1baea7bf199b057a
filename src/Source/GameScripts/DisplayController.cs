/*
 * Drives one player's on-screen cards and score from the global GameEvents, turning most events
 * into coroutines on the base class's event queue so that their animations play one after another.
 * OnEnable resets the display and subscribes the handlers, and OnDisable resets the cards and
 * unsubscribes. A hand update matches the pool of card controllers to the new hand: it frees
 * controllers whose cards left, closes gaps in positions, then puts new cards on free controllers.
 * Subclasses supply the selection coroutines, which SelectCard and SelectCardAndStat only queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class DisplayController : IPlayerController
{
    [Header("DisplayController")]
    public bool allowHover;
    public bool showCards;
    /// <summary>
    /// Fixed pool of card views; a controller with Position zero or below is taken as free when
    /// cards are added.
    /// </summary>
    public List<CardController> cardControllers;

    [Header("References")]
    public Text scoreText;

    protected DisplayController() {}

    /// <summary>
    /// Swaps slots: the controller that FindSelected matches takes the clicked card's position, and
    /// the clicked card moves to position 1. For example, with the selected card at 1 and a click
    /// on the card at 3, they end at 3 and 1.
    /// </summary>
    protected virtual void CardControllerOnSelect(CardController cardController)
    {
        var selected = cardControllers.Find(CardController.FindSelected);
        if (selected) selected.Position = cardController.Position;
        cardController.Position = 1;
    }

    IEnumerator BattleBegin()
    {
        DebugLog("[BattleBegin]");
        // Hover stays off through the battle; OnBattleEnd and OnRoundBegin turn it back on from
        // allowHover.
        cardControllers.ForEach(controller => controller.Hoverable = false);

        var selected = cardControllers.Find(CardController.FindSelected);
        if (selected == null) yield break;

        selected.Show = true;
        selected.Battle = true;
        // ProcessEventQueue yields this inner coroutine, so the queue does not run the next event
        // until the wait ends.
        yield return StartCoroutine(Coroutines.WaitForAnimation(selected.animator, 0));
    }

    IEnumerator BattleDraw(List<IPlayerController> players)
    {
        DebugLog("[BattleDraw]");

        var selected = cardControllers.Find(CardController.FindSelected);
        if (selected == null) yield break;

        // The event lists the players it applies to; other players' cards are left as they are.
        if (players.Contains(this))
            selected.Result = CardController.eResult.None;

        yield break;
    }

    IEnumerator BattleFight()
    {
        DebugLog("[BattleFight]");
        var selected = cardControllers.Find(CardController.FindSelected);
        if (selected == null) yield break;

        selected.Fight = true;
        yield return StartCoroutine(Coroutines.WaitForAnimation(selected.animator, 1));
    }

    IEnumerator BattleLose(List<IPlayerController> players)
    {
        DebugLog("[BattleLose]");
        var selected = cardControllers.Find(CardController.FindSelected);
        if (selected == null) yield break;

        if (players.Contains(this))
        {
            // The stamp animation must finish before the result is set, then the queue waits again
            // for the result animation.
            selected.Stamp = true;
            yield return StartCoroutine(Coroutines.WaitForAnimation(selected.animator, 3));
            selected.Result = CardController.eResult.Lose;
            yield return StartCoroutine(Coroutines.WaitForAnimation(selected.animator, 1));
        }

        yield break;
    }

    IEnumerator BattleWin(List<IPlayerController> players)
    {
        DebugLog("[BattleWin]");
        var selected = cardControllers.Find(CardController.FindSelected);
        if (selected == null) yield break;

        if (players.Contains(this))
        {
            selected.Result = CardController.eResult.Win;
            yield return StartCoroutine(Coroutines.WaitForAnimation(selected.animator, 1));
        }

        yield break;
    }

    IEnumerator PlayerHandUpdate(List<Card> hand)
    {
        DebugLog($"[PlayerHandUpdate] Card Count = {(hand == null ? 0 : hand.Count)}");

        // Waits one frame before reading the controllers.
        yield return null;

        // Starts with every active controller; each controller still holding a hand card is struck
        // off, and the rest are reset. If no controller holds a card, Find gives null and Remove
        // does nothing.
        var cardsToRemove = cardControllers.FindAll(CardController.FindActive);
        cardsToRemove.Sort((a, b) => b.Position - a.Position);

        if (hand != null)
            hand.ForEach(card => cardsToRemove.Remove(cardsToRemove.Find(controller => controller.Card == card)));

        foreach (var c in cardsToRemove)
            c.ResetCard();

        // A null or empty hand leaves every active controller reset.
        if (hand == null || hand.Count == 0) yield break;

        yield return null;

        var cardsActive = cardControllers.FindAll(CardController.FindActive);

        // Closes gaps by pulling down the lowest position above each empty slot. With positions 1,
        // 3, 4, slot 2 takes the card from 3 and slot 3 the card from 4, giving 1, 2, 3.
        for (int i = 1; i <= cardsActive.Count; i++)
        {
            if (!cardsActive.Exists(controller => controller.Position == i))
            {
                // If nothing lies above the gap, lowest stays at int.MaxValue, Find gives null and
                // no card moves.
                int lowest = int.MaxValue;
                cardsActive.ForEach(controller =>
                {
                    if (controller.Position > i) lowest = Mathf.Min(lowest, controller.Position);
                });

                var move = cardsActive.Find(controller => controller.Position == lowest);
                if (move != null) move.Position = i;
            }
        }

        yield return null;

        // New cards are numbered on from the kept ones.
        int position = cardsActive.Count + 1;
        // The FindAll predicate has a side effect: a hand card whose controller is still in
        // cardsActive is removed from that list and skipped, and a card with no controller is kept
        // to be added.
        var cardsToAdd = hand.FindAll(card => !cardsActive.Remove(cardsActive.Find(controller => controller.Card == card)));

        foreach (var card in cardsToAdd)
        {
            var cardController = cardControllers.Find(controller => controller.Position <= 0);

            if (cardController == null)
            {
                // Any remaining hand cards are not shown.
                DebugLogWarning("No card controllers are free; hand size not supported.");
                yield break;
            }

            // showCards decides whether this player's cards are shown.
            cardController.Show = showCards;
            cardController.Card = card;
            cardController.Position = position++;
        }

        yield break;
    }

    /// <summary>
    /// Grows the score text to 1.5 times over 0.1 seconds, swaps the number and plays a sound at
    /// the peak, then shrinks it back over the same time.
    /// </summary>
    IEnumerator PlayerScoreUpdate(int score)
    {
        float duration = 0.1f;
        float elapsedTime = 0;
        Vector3 scaleSize = Vector3.one * 1.5f;

        while (elapsedTime < duration)
        {
            yield return null;
            elapsedTime += Time.deltaTime;
            scoreText.rectTransform.localScale = Vector3.Lerp(Vector3.one, scaleSize, Mathf.SmoothStep(0, 1, elapsedTime / duration));
        }

        scoreText.text = score.ToString();
        AudioManager.Instance.PlayUI(UISound.Replay);

        elapsedTime = 0;

        while (elapsedTime < duration)
        {
            yield return null;
            elapsedTime += Time.deltaTime;
            scoreText.rectTransform.localScale = Vector3.Lerp(scaleSize, Vector3.one, Mathf.SmoothStep(0, 1, elapsedTime / duration));
        }

        scoreText.rectTransform.localScale = Vector3.one;

        // Keeps the queue paused for half a second after the pop.
        yield return new WaitForSeconds(0.5f);
    }

    public override void SelectCard(eCardStat stat, Action<Card> onComplete)
    {
        // Only queued, so the subclass coroutine and its onComplete run after every event queued
        // before it.
        QueueEvent(() => OnSelectCard(stat, onComplete));
    }

    public override void SelectCardAndStat(Action<Card, eCardStat> onComplete)
    {
        QueueEvent(() => OnSelectCardAndStat(onComplete));
    }

    protected abstract IEnumerator OnSelectCard(eCardStat stat, Action<Card> onComplete);
    protected abstract IEnumerator OnSelectCardAndStat(Action<Card, eCardStat> onComplete);

    private void OnBattleBegin() { QueueEvent(() => BattleBegin()); }
    private void OnBattleDraw(List<IPlayerController> players) { QueueEvent(() => BattleDraw(players)); }
    /// <summary>
    /// Returning null ends the event at once in ProcessEventQueue, so the action keeps its place in
    /// order without waiting a frame.
    /// </summary>
    private void OnBattleEnd() { QueueEvent(() => { cardControllers.ForEach(controller => controller.Hoverable = allowHover); return null; }); }
    private void OnBattleFight() { QueueEvent(() => BattleFight()); }
    private void OnBattleLose(List<IPlayerController> players) { QueueEvent(() => BattleLose(players)); }
    private void OnBattleWin(List<IPlayerController> players) { QueueEvent(() => BattleWin(players)); }
    private void OnGameBegin()
    {
        DebugLog("[OnGameBegin] Initializing");
        // Drops pending events and stops any running coroutine before resetting, so nothing from
        // the last game plays over the new one.
        StopEventQueue();
        scoreText.text = 0.ToString();
        foreach (var controller in cardControllers) controller.ResetCard();
        StartEventQueue();
    }
    private void OnGameEnd() { QueueEvent(() => { foreach (var controller in cardControllers) controller.ResetCard(); return null; }); }
    private void OnGameOver(List<IPlayerController> players) { QueueEvent(() => { foreach (var controller in cardControllers) controller.ResetCard(); return null; }); }
    /// <summary>
    /// Score and hand events go to every player; each controller handles only its own.
    /// </summary>
    private void OnPlayerHandUpdate(IPlayerController player, List<Card> hand) { if (player == this) QueueEvent(() => PlayerHandUpdate(hand)); }
    private void OnPlayerScoreUpdate(IPlayerController player, int score) { if (player == this) QueueEvent(() => PlayerScoreUpdate(score)); }
    /// <summary>
    /// Applied at once rather than queued, unlike OnRoundStatUpdate, which waits its turn.
    /// </summary>
    private void OnPlayerStat(eCardStat stat) { cardControllers.ForEach(controller => controller.cardDisplay.SetStat(stat)); }
    private void OnRoundBegin() { QueueEvent(() => { cardControllers.ForEach(controller => { controller.cardDisplay.SetStat(eCardStat.None); controller.Hoverable = allowHover; }); return null; }); }
    private void OnRoundEnd() { QueueEvent(() => { cardControllers.ForEach(controller => { controller.cardDisplay.SetStat(eCardStat.None); controller.Hoverable = false; }); return null; }); }
    private void OnRoundStatUpdate(eCardStat stat) { QueueEvent(() => { cardControllers.ForEach(controller => controller.cardDisplay.SetStat(stat)); return null; }); }

    protected override void OnDisable()
    {
        // The base method stops and clears the queue before the cards are reset and the handlers
        // removed.
        base.OnDisable();
        foreach (var controller in cardControllers) controller.ResetCard();

        GameEvents.OnBattleBegin -= OnBattleBegin;
        GameEvents.OnBattleDraw -= OnBattleDraw;
        GameEvents.OnBattleEnd -= OnBattleEnd;
        GameEvents.OnBattleFight -= OnBattleFight;
        GameEvents.OnBattleLose -= OnBattleLose;
        GameEvents.OnBattleWin -= OnBattleWin;
        GameEvents.OnGameBegin -= OnGameBegin;
        GameEvents.OnGameEnd -= OnGameEnd;
        GameEvents.OnPlayerHandUpdate -= OnPlayerHandUpdate;
        GameEvents.OnPlayerScoreUpdate -= OnPlayerScoreUpdate;
        GameEvents.OnPlayerStat -= OnPlayerStat;
        GameEvents.OnRoundBegin -= OnRoundBegin;
        GameEvents.OnRoundEnd -= OnRoundEnd;
        GameEvents.OnRoundStatUpdate -= OnRoundStatUpdate;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Resets the display directly before subscribing; this also restarts the queue that
        // base.OnEnable started.
        OnGameBegin();

        GameEvents.OnBattleBegin += OnBattleBegin;
        GameEvents.OnBattleEnd += OnBattleEnd;
        GameEvents.OnBattleDraw += OnBattleDraw;
        GameEvents.OnBattleFight += OnBattleFight;
        GameEvents.OnBattleLose += OnBattleLose;
        GameEvents.OnBattleWin += OnBattleWin;
        GameEvents.OnGameBegin += OnGameBegin;
        GameEvents.OnGameEnd += OnGameEnd;
        GameEvents.OnPlayerHandUpdate += OnPlayerHandUpdate;
        GameEvents.OnPlayerScoreUpdate += OnPlayerScoreUpdate;
        GameEvents.OnPlayerStat += OnPlayerStat;
        GameEvents.OnRoundBegin += OnRoundBegin;
        GameEvents.OnRoundEnd += OnRoundEnd;
        GameEvents.OnRoundStatUpdate += OnRoundStatUpdate;
    }
}
