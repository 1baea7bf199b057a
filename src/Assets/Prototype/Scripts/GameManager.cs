using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
  #region Public Members
  public bool LocalMultiplayer { get; set; }
  public bool Tutorial { get; set; }
  #endregion

  #region Private Members
  public bool waitForInput = false; // Wait for input before beginning each round.
  public bool debugLogs = true;
  public float syncTimeout = 10; // Will force sync after x seconds.
  public int deckSize = 0; // Uses entire deck unless a value greater than 0 is supplied.
  public int handSize = 2; // How many cards each player will have in their hand.
  public int firstToScore = 0; // The game will end when a player reaches the target score.
  public int jokerCopies = 1; // How many copies of each joker card to include in deck.

  [Header("Controllers")]
  public IPlayerController[] localMultiplayerControllers;
  public IPlayerController[] singlePlayerControllers;

  [Header("Tutorial")]
  public Card[] tutorialCards;
  public IPlayerController[] tutorialControllers;

  [Header("References")]
  public GameplayUI gameplayUI;

  public List<Player> Players { get; private set; }
  #endregion

  #region Private Classes
  public class Player
  {
    public bool leader; // Is this player the leader of the round.
    public bool synced; // Has this player finished their coroutines (during syncing).
    public int score; // Total player score.
    public IPlayerController controller; // Identifies which player this is.

    [Header("Cards")]
    public List<Card> deck; // Cards player drew from deck used for new hands.
    public List<Card> hand; // The cards a player has to use in the game.
  }

  public class PlayerCard
  {
    public Card card; // The card this player selected.
    public int wins; // How many other cards this player's card beat.
    public Player player; // What player this card belongs to.
  }
  #endregion

  #region Private Methods
  /// <summary>
  /// Compares all cards and their total wins against max wins input.
  /// </summary>
  /// <param name="cards">Cards to compare.</param>
  /// <param name="stat">Stat to compare cards by.</param>
  /// <returns>The high score of wins for all players cards.</returns>
  int CompareCards(List<PlayerCard> cards, eCardStat stat)
  {
    var bestScore = 0;
    foreach (var a in cards)
    {
      a.wins = 0;
      // Compare card to all other cards.
      foreach (var b in cards)
      {
        if (a != b && a.card.Compare(b.card, stat) < 0)
          a.wins++;
      }
      bestScore = Mathf.Max(bestScore, a.wins);
    }
    return bestScore;
  }
  /// <summary>
  /// Helper method for debugging.
  /// </summary>
  /// <param name="message">Message to print.</param>
  /// <param name="force">Always print message.</param>
  void DebugLog(string message, bool force = false)
  {
#if UNITY_EDITOR
    if (!debugLogs && !force) return;
    Debug.Log(message);
#endif
  }
  /// <summary>
  /// Helper method for debugging.
  /// </summary>
  /// <param name="message">Message to print.</param>
  /// <param name="force">Always print message.</param>
  void DebugLogWarning(string message, bool force = false)
  {
#if UNITY_EDITOR
    if (!debugLogs && !force) return;
    Debug.LogWarning(message);
#endif
  }

  /// <summary>
  /// Waits for user input before finishing.
  /// Used to delay events whether manual (waiting for player confirmation to continue) or scripted (yielding until a callback is completed)
  /// </summary>
  /// <param name="force">If true, will always wait for input regardless of boolean flag.</param>
  IEnumerator WaitForInput(bool force = false)
  {
    do
    {
      yield return null;
      // Settings may be changed while waiting for input.
      if (!waitForInput && !force) break;
    } while (!Input.anyKeyDown);
  }

  /// <summary>
  /// Waits until each player has synced (finished execution of their coroutines).
  /// </summary>
  /// <param name="players">List of players to wait for them to sync.</param>
  IEnumerator SyncPlayers(List<Player> players)
  {
    DebugLog($"[{nameof(GameManager)}.{nameof(SyncPlayers)}]");

    // Reset synced flag before pending event.
    players.ForEach(player =>
    {
      player.synced = false;
      player.controller.Sync(() => player.synced = true);
    });

    var elapsedTime = 0f;
    var timeout = syncTimeout > 0 && !Tutorial ? syncTimeout : float.PositiveInfinity;
    while (elapsedTime < timeout && !players.TrueForAll(player => player.synced))
    {
      yield return null;
      elapsedTime += Time.unscaledDeltaTime;
    }

    if (elapsedTime >= syncTimeout)
    {
      players.ForEach(player =>
      {
        if (!player.synced)
          DebugLog($"[{nameof(GameManager)}.{nameof(SyncPlayers)}] Player-{player.controller.Name} timed out");
      });
    }
    else
    {
      DebugLog($"[{nameof(GameManager)}.{nameof(SyncPlayers)}] {elapsedTime * 1000}ms");
    }
  }

  /// <summary>
  /// Sets the initial state for the game.
  /// </summary>
  IEnumerator Initialize()
  {
    DebugLog($"[{nameof(GameManager)}.Initialize]");

    var controllers = default(IPlayerController[]);
    if (Tutorial)
    {
      DebugLog($"[{nameof(GameManager)}] Tutorial Enabled");
      controllers = tutorialControllers;
    }
    else if (LocalMultiplayer)
      {
        DebugLog($"[{nameof(GameManager)}] Local Multiplayer Enabled");
        controllers = localMultiplayerControllers;
      }
    else
    {
      DebugLog($"[{nameof(GameManager)}] Single Player Enabled");
      controllers = singlePlayerControllers;
    }

    if (controllers.Length == 0)
    {
      DebugLogWarning($"[{nameof(GameManager)}.{nameof(Initialize)}] No players!");
      yield break;
    }

    Players = new List<Player>(controllers.Length);

    // Setup players
    for (int i = 0; i < controllers.Length; i++)
    {
      controllers[i].enabled = true;
      Players.Add(new Player { controller = controllers[i] });
    }

    Players.ForEach(player => GameEvents.OnPlayerJoin(player.controller));

    StartCoroutine(Deal());
  }
  /// <summary>
  /// Shuffles the deck and deals cards to all players.
  /// </summary>
  IEnumerator Deal()
  {
    DebugLog($"[{nameof(GameManager)}.{nameof(Deal)}]");

    var deck = new List<Card>();
    if (Tutorial)
    {
      deck.AddRange(tutorialCards);
    }
    else
    {
      var database = CardDatabase.Instance;
      deck.AddRange(database.Cards);

      // Find all jokers, and separate them so we can duplicate them.
      var jokers = deck.FindAll(card => card.type.Is(eCardType.Joker));
      deck.RemoveAll(card => card.type.Is(eCardType.Joker));

      // Add jokers more. This makes it more likely they are drawn in a competition because jokers beat jokers.
      for (int i = 0; i < jokerCopies; i++)
        deck.AddRange(jokers);

      if (deckSize > 0)
      {
        deck.Shuffle();
        deck = deck.GetRange(0, Mathf.Min(deck.Count, deckSize));
      }

      // Shuffle after all cards are in deck.
      deck.Shuffle();
    }

    if (deck.Count / Players.Count <= 0)
    {
      DebugLogWarning($"[{nameof(GameManager)}.{nameof(Deal)}] Not enough cards in deck for players.");
      yield break;
    }

    GameEvents.OnDealCards();

    // Give cards to players.
    var index = 0;
    var delta = deck.Count / Players.Count;
    foreach (var player in Players)
    {
      player.deck = deck.GetRange(index, delta);
      index += delta;
    }
    StartCoroutine(GameLoop());
  }
  /// <summary>
  /// Removes any cards which were selected and used in battle (so player can choose from different cards).
  /// If a player does not have any cards left in their hand, these players are removed from the game.
  /// </summary>
  IEnumerator DrawCards()
  {
    DebugLog($"[{nameof(GameManager)}.{nameof(DrawCards)}]");

    GameEvents.OnDrawCards();

    var maxHand = Mathf.Max(1, handSize);
    foreach (var player in Players)
    {
      // Hand may be null, that means the player is out of the game.
      if (player.hand == null) continue;
      // Draw cards until full.
      while (player.deck.Count > 0 && player.hand.Count < maxHand)
      {
        player.hand.Add(player.deck[0]);
        player.deck.RemoveAt(0);
      }

      // Kick player out of game if hand is empty.
      if (player.hand.Count <= 0)
      {
        DebugLog($"[{nameof(GameManager)}.{nameof(DrawCards)}] Player-{player.controller.Name} is out of the game.");
        player.hand = null;
      }

      GameEvents.OnPlayerHandUpdate(player.controller, player.hand);
    }
    yield break;
  }

  /// <summary>
  /// Will repeat until game is over.
  ///   Will repeat until a player wins the round.
  ///   Will repeat until a player draws the round.
  /// </summary>
  IEnumerator GameLoop()
  {
    DebugLog($"[{nameof(GameManager)}.{nameof(GameLoop)}]");

    // Run versus UI.
    yield return gameplayUI.Versus();

    GameEvents.OnGameBegin();

    Players.ForEach(player => player.hand = new List<Card>());

    // Choose random leader for starting round.
    if (Tutorial)
      (Players.Find(player => player.controller is TutorialPlayerController) ?? Players.Random()).leader = true;
    else
      Players.Random().leader = true;

    GameEvents.OnPlayerLeader(Players.Find(player => player.leader).controller);

    // Ensure all players are in sync before beginning game (after user acknowledges versus UI).
    yield return StartCoroutine(SyncPlayers(Players));

    // Reset scores before game.
    Players.ForEach(player =>
    {
      player.score = 0;
      GameEvents.OnPlayerScoreUpdate(player.controller, player.score);
    });

    var round = 0;
    while (true)
    {
      yield return null;
      // Ensure everyone is synced before drawing cards and starting new round.
      yield return StartCoroutine(SyncPlayers(Players));

      yield return StartCoroutine(DrawCards());
      var remainingPlayers = Players.FindAll(player => player.hand != null);

      // There are less than 2 players remaining in the game, GAME OVER!!!!!
      if (remainingPlayers.Count < 2)
      {
        DebugLog($"[{nameof(GameManager)}.{nameof(GameLoop)}] Final Round = {round}.");

        StartCoroutine(GameOver());
        break;
      }
      else
      {
        if (!remainingPlayers.Exists(player => player.leader))
        {
          Players.ForEach(player => player.leader = false);
          remainingPlayers.Random().leader = true;
        }

        round++;
        GameEvents.OnRoundBegin();
        yield return StartCoroutine(PlayRound(remainingPlayers));
        GameEvents.OnRoundEnd();

        // If we're keeping score, check scores and see if game is over.
        if (firstToScore > 0 && remainingPlayers.Exists(player => player.score >= firstToScore))
        {
          DebugLog($"[{nameof(GameManager)}.{nameof(GameLoop)}] Final Round = {round}.");
          StartCoroutine(GameOver());
          break;
        }
      }

      yield return WaitForInput();
    }

    GameEvents.OnGameEnd();
  }

  /// <summary>
  /// Determine what player wins based on scores.
  /// </summary>
  IEnumerator GameOver()
  {
    DebugLog($"[{nameof(GameManager)}.{nameof(GameOver)}]");

    var highest = 0;
    Players.ForEach(player => highest = Mathf.Max(highest, player.score));
    var winners = Players.FindAll(player => player.score == highest);
    GameEvents.OnGameOver(winners.ConvertAll(player => player.controller));

    if (winners.Count == 0 || winners.Count > 1)
      DebugLog($"[{nameof(GameManager)}.{nameof(GameOver)}] Game is a draw!");
    else
      DebugLog($"[{nameof(GameManager)}.{nameof(GameOver)}] Player-{winners[0].controller.Name} wins!");

    yield break;
  }

  /// <summary>
  /// One round of the game starting with the selected leader.
  /// * Leader selects a card and stat.
  /// * All players select a card.
  /// * If no stat selected, stat will be chosen randomly from selected card.
  /// * Fight!!!!
  /// </summary>
  /// <param name="players">List of players for this round.</param>
  IEnumerator PlayRound(List<Player> players)
  {
    DebugLog($"[{nameof(GameManager)}.{nameof(PlayRound)}]");

    yield return StartCoroutine(SyncPlayers(players));

    var selected = false;
    var cards = new List<PlayerCard>();
    var statChoice = eCardStat.None;

    // Leader will choose and announce stat choice.
    var leader = players.Find(player => player.leader);
    GameEvents.OnPlayerTurn(leader.controller);

    yield return StartCoroutine(SyncPlayers(players));
    selected = false;
    leader.controller.SelectCardAndStat((card, stat) =>
    {
      cards.Add(new PlayerCard { card = card, player = leader });
      GameEvents.OnPlayerCardSelect(leader.controller, card);

      DebugLog($"[{nameof(GameManager)}.{nameof(PlayRound)}] Leader's Stat Choice '{stat}'.");

      statChoice = stat;
      selected = true;// Move on.
    });
    while (!selected) yield return null;
    GameEvents.OnRoundStatUpdate(statChoice);

    // Ask each player to select a card, and record results.
    foreach (var player in players)
    {
      // Leader was handled above, set flag to false too.
      if (!player.leader)
      {
        GameEvents.OnPlayerTurn(player.controller);

        yield return StartCoroutine(SyncPlayers(players));
        selected = false;
        player.controller.SelectCard(statChoice, card =>
        {
          cards.Add(new PlayerCard { card = card, player = player });
          GameEvents.OnPlayerCardSelect(player.controller, card);
          selected = true;

          // Exception for jokers which uses it's own stat.
          if (statChoice != eCardStat.Joker && card.type.Is(eCardType.Joker))
          {
            statChoice = eCardStat.Joker;
            GameEvents.OnRoundStatUpdate(statChoice);
          }
        });
        while (!selected) yield return null;
      }
      else
      {
        player.leader = false; // This player is no longer in control for next round.
      }
    }

    GameEvents.OnBattleBegin();
    yield return StartCoroutine(SyncPlayers(players));

    GameEvents.OnBattleReady();
    yield return StartCoroutine(SyncPlayers(players));

    GameEvents.OnBattleFight();
    yield return StartCoroutine(SyncPlayers(players));

    // Compare cards.
    var best = CompareCards(cards, statChoice);
    var losers = cards.FindAll(card => card.wins < best);
    var winners = cards.FindAll(card => card.wins == best);

    // Multiple wins, last man standing competition!!!!
    if (winners.Count > 1 && statChoice != eCardStat.Joker)
    {
      GameEvents.OnBattleLose(losers.ConvertAll(input => input.player.controller));
      yield return StartCoroutine(SyncPlayers(players));

      GameEvents.OnBattleDraw(winners.ConvertAll(input => input.player.controller));
      yield return StartCoroutine(SyncPlayers(players));

      GameEvents.OnRoundStatUpdate(eCardStat.SpecialPower);
      yield return StartCoroutine(SyncPlayers(players));

      GameEvents.OnBattleReady();
      yield return StartCoroutine(SyncPlayers(players));

      GameEvents.OnBattleFight();
      yield return StartCoroutine(SyncPlayers(players));

      best = CompareCards(winners, eCardStat.SpecialPower);
      losers = winners.FindAll(card => card.wins < best);
      winners = winners.FindAll(card => card.wins == best);
    }

    if (best == 0)
    {
      losers.AddRange(winners);
      winners.Clear();
    }

    GameEvents.OnBattleLose(losers.ConvertAll(input => input.player.controller));
    yield return StartCoroutine(SyncPlayers(players));

    gameplayUI.Scores(true);
    GameEvents.OnBattleWin(winners.ConvertAll(input => input.player.controller));
    yield return StartCoroutine(SyncPlayers(players));

    GameEvents.OnBattleEnd();

    if (winners.Count > 0)
    {
      var points = cards.Count - winners.Count; // Points are the players who did not draw.
      winners.ForEach(winner =>
      {
        winner.player.score += points;
        GameEvents.OnPlayerScoreUpdate(winner.player.controller, winner.player.score);
      });

      // Pick random winner to lead next round.
      winners.Random().player.leader = true;
    }

    if (winners.Count == 0 || winners.Count > 1)
      DebugLog($"[{nameof(GameManager)}.{nameof(PlayRound)}] {winners.Count} players drew this round.");
    else
      DebugLog($"[{nameof(GameManager)}.{nameof(PlayRound)}] Player-{winners[0].player.controller.Name} won this round.");

    yield return StartCoroutine(SyncPlayers(players));
    yield return new WaitForSeconds(1);

    gameplayUI.Scores(false);

    // Remove cards for next round.
    foreach (var card in cards)
    {
      card.player.hand.Remove(card.card);
      GameEvents.OnPlayerHandUpdate(card.player.controller, card.player.hand);
    }
  }
  #endregion

  #region MonoBehaviour

  void OnDisable()
  {
    // Unsubscribe controllers.
    Players = null;
    foreach (var controller in localMultiplayerControllers)
      if (controller != null) controller.enabled = false;
    foreach (var controller in singlePlayerControllers)
      if (controller != null) controller.enabled = false;
    foreach (var controller in tutorialControllers)
      if (controller != null) controller.enabled = false;
    StopAllCoroutines();
  }
  void OnEnable()
  {
    StartCoroutine(Initialize());
  }
  #endregion
}
