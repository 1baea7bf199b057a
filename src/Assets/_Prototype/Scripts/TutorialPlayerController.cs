/*
 * Builds on the single-player controller to run scripted tutorial steps during card and stat
 * selection and in reaction to game events. It subscribes to the static events in OnEnable and
 * unsubscribes in OnDisable. Tutorial content is handed to QueueEvent as deferred functions. A
 * round counter is reset when the game begins and advanced inside a queued function, and it
 * decides which content most battle events show. Each selection override waits on
 * statGroupController.OnSelect and re-checks the card controllers until the choice is valid, then
 * waits for the card's animation before calling onComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPlayerController : SinglePlayerController
{
  #region Public Members
  [Header("Tutorials")]
  public TutorialContent intro;
  public TutorialContent cards;
  public TutorialContent botsTurn;
  public TutorialContent draw;
  public TutorialContent firstWin;
  public TutorialContent points;
  public TutorialContent newRound;
  public TutorialContent sneaky;
  public TutorialContent gameOver;
  public GameObject tutorialArrows;
  #endregion
  #region MonoBehaviour
  protected override void OnDisable()
  {
    base.OnDisable();
    // The static events outlive this object, so the handlers added in OnEnable are removed here to
    // stop a disabled controller from reacting.
    GameEvents.OnBattleBegin -= OnBattleBegin;
    GameEvents.OnBattleDraw -= OnBattleDraw;
    GameEvents.OnBattleLose -= OnBattleLose;
    GameEvents.OnBattleWin -= OnBattleWin;
    GameEvents.OnGameBegin -= OnGameBegin;
    GameEvents.OnGameOver -= OnGameOver;
    GameEvents.OnRoundBegin -= OnRoundBegin;
  }
  protected override void OnEnable()
  {
    base.OnEnable();
    GameEvents.OnBattleBegin += OnBattleBegin;
    GameEvents.OnBattleDraw += OnBattleDraw;
    GameEvents.OnBattleLose += OnBattleLose;
    GameEvents.OnBattleWin += OnBattleWin;
    GameEvents.OnGameBegin += OnGameBegin;
    GameEvents.OnGameOver += OnGameOver;
    GameEvents.OnRoundBegin += OnRoundBegin;
  }
  #endregion
  #region Overrides
  protected override IEnumerator OnSelectCard(eCardStat stat, Action<Card> onComplete)
  {
    DebugLog($"[{nameof(OnSelectCard)}]");
    var selecting = true;
    // A card that is already selected is revealed and passed to the stat group before the tutorial
    // plays.
    var selectedCard = cardControllers.Find(CardController.FindSelected);
    if (selectedCard) selectedCard.Show = true;

    statGroupController.SetStat(stat);
    statGroupController.SetCard(selectedCard == null ? null : selectedCard.Card);

    yield return newRound.StartTutorial();

    // A named local function lets the same delegate be removed after the loop. Any stat click ends
    // one wait, and its argument is ignored because the leader has already fixed the stat.
    void selectStat(eCardStat _)
    {
      selecting = false;
    }
    statGroupController.OnSelect += selectStat;
    // A stat click with no selected card starts another wait, so onComplete never receives a null
    // card.
    do
    {
      selecting = true;
      while (selecting) yield return null;
      selectedCard = cardControllers.Find(CardController.FindSelected);
    } while (selectedCard == null);
    statGroupController.OnSelect -= selectStat;

    // Wait for selected card to tween in.
    yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));
    onComplete(selectedCard.Card);
  }
  protected override IEnumerator OnSelectCardAndStat(Action<Card, eCardStat> onComplete)
  {
    DebugLog($"[{nameof(OnSelectCardAndStat)}]");
    var selecting = true;
    var selectedStat = eCardStat.None;
    var selectedCard = cardControllers.Find(CardController.FindSelected);
    if (selectedCard) selectedCard.Show = true;

    statGroupController.SetStat(selectedStat);
    statGroupController.SetCard(selectedCard == null ? null : selectedCard.Card);

    var controllers = statGroupController.statControllers;
    foreach (var controller in controllers)
    {
      // Lock all stats for the first round of the tutorial.
      // Only allow speed or generation to be selected.
      controller.TutorialLocked = !(controller.stat == eCardStat.Speed || controller.stat == eCardStat.GenerationTime);
    }

    yield return cards.StartTutorial();
    tutorialArrows.SetActive(true);

    void selectStat(eCardStat stat)
    {
      selecting = false;
      selectedStat = stat;
    }
    statGroupController.OnSelect += selectStat;
    // The loop exits only when both a stat and a card are present.
    do
    {
      selecting = true;
      while (selecting) yield return null;
      selectedCard = cardControllers.Find(CardController.FindSelected);
      // Check joker.
      if (selectedCard != null && selectedCard.Card.type.Is(eCardType.Joker))
        selectedStat = eCardStat.Joker;

    } while (selectedStat == eCardStat.None || selectedCard == null); // If null, user tried to deselect cancelled card selection.
    tutorialArrows.SetActive(false);
    statGroupController.OnSelect -= selectStat;

    // Wait for selected card to tween in.
    yield return StartCoroutine(Coroutines.WaitForAnimation(selectedCard.animator));
    onComplete(selectedCard.Card, selectedStat);
  }
  /// <summary>
  /// The intro tutorial plays after the coin appears and before the trigger shows who leads.
  /// "PlayerOne" is used when the player argument is this controller.
  /// </summary>
  protected override IEnumerator CoinToss(IPlayerController player)
  {
    coinToss.gameObject.SetActive(true);
    yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
    yield return intro.StartTutorial();

    coinToss.SetTrigger(player == this ? "PlayerOne" : "PlayerTwo");
    yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));

    coinToss.SetTrigger("Hide");
    yield return StartCoroutine(Coroutines.WaitForAnimation(coinToss));
    coinToss.gameObject.SetActive(false);
  }
  #endregion
  #region GameEvent Listeners
  void OnBattleBegin()
  {
    QueueEvent(() =>
    {
      // Round 1 shows botsTurn and round 2 shows sneaky. Other rounds return null. The round is
      // read when the queued function runs.
      switch (round)
      {
        case 1: return botsTurn.StartTutorial().ToIEnumerator();
        case 2: return sneaky.StartTutorial().ToIEnumerator();
      }
      return null;
    });
  }
  void OnBattleDraw(List<IPlayerController> players)
  {
    if (round != 1) return;
    QueueEvent(() =>
    {
      return draw.StartTutorial().ToIEnumerator();
    });
  }
  void OnBattleLose(List<IPlayerController> players)
  {
    // firstWin is shown only if this controller lost in round 1.
    if (!players.Contains(this) || round != 1) return;
    QueueEvent(() =>
    {
      return firstWin.StartTutorial().ToIEnumerator();
    });
  }
  void OnBattleWin(List<IPlayerController> players)
  {
    if (round != 1) return;
    QueueEvent(() =>
    {
      return points.StartTutorial().ToIEnumerator();
    });
  }
  /// <summary>
  /// This counter is 0 before the first round. The draw, lose and win handlers read it when their
  /// events fire.
  /// </summary>
  int round;
  void OnGameBegin()
  {
    round = 0;
  }
  void OnGameOver(List<IPlayerController> players)
  {
    QueueEvent(() =>
    {
      return gameOver.StartTutorial().ToIEnumerator();
    });
  }
  void OnRoundBegin()
  {
    QueueEvent(() =>
    {
      // The increment happens when QueueEvent invokes this function, not when OnRoundBegin fires.
      round++;
      return null;
    });
  }
  #endregion
}
