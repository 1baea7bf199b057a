using System;
using System.Collections.Generic;

#region Static Event Manager
/// <summary>
/// Every event starts as an empty lambda, so invoking one never throws for a missing subscriber and
/// callers skip the null check. These are public static fields, not C# events: subscribers must use
/// += and -=, because assigning with = replaces every other handler. Handlers run synchronously in
/// subscription order. Static fields outlive any one component, so a subscriber should detach in
/// OnDisable to avoid being called after it is disabled. The list arguments sent by GameManager are
/// built per call with ConvertAll.
/// </summary>
public static class GameEvents
{
  #region Game Events

  /// <summary>The game has begun.</summary>
  public static Action OnGameBegin = () => { };
  /// <summary>The game has ended.</summary>
  public static Action OnGameEnd = () => { };
  /// <summary>The game is over, subscribe if you need to know who won or who drew.</summary>
  public static Action<List<IPlayerController>> OnGameOver = (List<IPlayerController> players) => { };
  #endregion

  #region Round Events
  /// <summary>Game is dealing cards to players.</summary>
  public static Action OnDealCards = () => { };
  /// <summary>Game has drawn cards.</summary>
  public static Action OnDrawCards = () => { };
  /// <summary>The round has begun.</summary>
  public static Action OnRoundBegin = () => { };
  /// <summary>The round has ended.</summary>
  public static Action OnRoundEnd = () => { };
  /// <summary>
  /// Game has updated the stat for this round.
  /// Will occur when this round's leader has selected their card.
  /// Sent when user has selected a joker which changes the stat to joker stat.
  /// Sent when the round has drawn with joker stat competition.
  /// </summary>
  public static Action<eCardStat> OnRoundStatUpdate = (eCardStat stat) => { };
  #endregion

  #region Battle Events
  /// <summary>The battle has begun.</summary>
  public static Action OnBattleBegin = () => { };
  /// <summary>The battle has ended.</summary>
  public static Action OnBattleEnd = () => { };
  /// <summary>The battle is about to start.</summary>
  public static Action OnBattleFight = () => { };
  /// <summary>The battle showdown has started.</summary>
  public static Action OnBattleReady = () => { };
  /// <summary>
  /// All players cards were equal.
  /// Players which drew will compete with the special move stat.
  /// If an empty lists is sent as an argument, all players cards were equal.
  /// </summary>
  public static Action<List<IPlayerController>> OnBattleDraw = (List<IPlayerController> players) => { };
  /// <summary>
  /// Players which lost the battle.
  /// </summary>
  public static Action<List<IPlayerController>> OnBattleLose = (List<IPlayerController> players) => { };
  /// <summary>
  /// Player which won the battle.
  /// If single player won the battle, one player is sent as an argument.
  /// If multiple players drew the battle, multiple players are sent as an argument.
  /// If an empty lists is sent as an argument, all players cards were equal (battle is a draw).
  /// </summary>
  public static Action<List<IPlayerController>> OnBattleWin = (List<IPlayerController> players) => { };
  #endregion

  #region Player Events
  /// <summary>
  /// Player has updated their selected card stat.
  /// Will occur when the player selected a Joker.
  /// </summary>
  public static Action<eCardStat> OnPlayerStat = (eCardStat stat) => { };
  /// <summary>
  /// Player has assumed control as the leader for this round.
  /// </summary>
  public static Action<IPlayerController> OnPlayerLeader = (IPlayerController player) => { };
  /// <summary>
  /// Player has joined the game.
  /// </summary>
  public static Action<IPlayerController> OnPlayerJoin = (IPlayerController player) => { };
  /// <summary>
  /// Player has left the game.
  /// </summary>
  public static Action<IPlayerController> OnPlayerLeave = (IPlayerController player) => { };
  /// <summary>
  /// Player's turn has started.
  /// </summary>
  public static Action<IPlayerController> OnPlayerTurn = (IPlayerController player) => { };
  /// <summary>
  /// Player has selected a card from their hand.
  /// </summary>
  public static Action<IPlayerController, Card> OnPlayerCardSelect = (IPlayerController player, Card card) => { };
  /// <summary>
  /// Player's hand has updated.
  /// </summary>
  public static Action<IPlayerController, List<Card>> OnPlayerHandUpdate = (IPlayerController player, List<Card> hand) => { };
  /// <summary>
  /// Player's score has updated.
  /// </summary>
  public static Action<IPlayerController, int> OnPlayerScoreUpdate = (IPlayerController player, int score) => { };
  #endregion
}
#endregion
