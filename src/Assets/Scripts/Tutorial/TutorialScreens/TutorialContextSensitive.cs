/*
 * Shows a contextual hint panel during play. OnEnable subscribes to GameEvents, and OnDisable
 * removes those handlers and resets state. The handlers only record the battle and round flags,
 * the picked stats and the current player. Update fades the canvas toward visible while both
 * tutorialEnabled and inRound hold. It also rebuilds the hint from those fields on every frame:
 * battle text first, then local-player text for a SinglePlayerController, otherwise opponent text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialContextSensitive : MonoBehaviour
{
  /// <summary>
  /// tutorialEnabled is only ever set from outside, and ResetState leaves it alone.
  /// </summary>
  public bool tutorialEnabled, inBattle, inRound;
  public eCardStat playerStat, roundStat;
  public IPlayerController currentPlayer;

  [Header("References")]
  public CanvasGroup canvasGroup;
  public Text tutorialText;

  /// <summary>
  /// Clears everything the event handlers set. It runs at round end and on disable, so a new round
  /// starts with no stats and no player.
  /// </summary>
  void ResetState()
  {
    inBattle = false;
    inRound = false;
    playerStat = eCardStat.None;
    roundStat = eCardStat.None;
    currentPlayer = null;
  }

  void OnBattleBegin()
  {
    inBattle = true;
  }

  void OnBattleEnd()
  {
    inBattle = false;
  }

  void OnPlayerStat( eCardStat stat )
  {
    playerStat = stat;
  }

  void OnPlayerTurn( IPlayerController controller )
  {
    currentPlayer = controller;
  }

  void OnRoundBegin()
  {
    inRound = true;
  }

  void OnRoundEnd()
  {
    ResetState();
  }

  void OnRoundStatUpdate( eCardStat stat )
  {
    // SpecialPower updates keep the previous round stat: Strength followed by SpecialPower still
    // reads Strength.
    roundStat = stat == eCardStat.SpecialPower ? roundStat : stat;
  }

  void OnDisable()
  {
    ResetState();

    // Removing the handlers stops the type-level events from calling a disabled component;
    // OnEnable adds them back.
    GameEvents.OnBattleBegin -= OnBattleBegin;
    GameEvents.OnBattleEnd -= OnBattleEnd;
    GameEvents.OnPlayerStat -= OnPlayerStat;
    GameEvents.OnPlayerTurn -= OnPlayerTurn;
    GameEvents.OnRoundBegin -= OnRoundBegin;
    GameEvents.OnRoundEnd -= OnRoundEnd;
    GameEvents.OnRoundStatUpdate -= OnRoundStatUpdate;
  }

  void OnEnable()
  {
    GameEvents.OnBattleBegin += OnBattleBegin;
    GameEvents.OnBattleEnd += OnBattleEnd;
    GameEvents.OnPlayerStat += OnPlayerStat;
    GameEvents.OnPlayerTurn += OnPlayerTurn;
    GameEvents.OnRoundBegin += OnRoundBegin;
    GameEvents.OnRoundEnd += OnRoundEnd;
    GameEvents.OnRoundStatUpdate += OnRoundStatUpdate;
  }

  /// <summary>
  /// Runs every frame. Outside battle, a currentPlayer that is null or is not a
  /// SinglePlayerController gets the opponent-turn text at the end.
  /// </summary>
  void Update()
  {
    var show = tutorialEnabled && inRound;
    // Frame-rate-based easing: at 60 fps t is about 0.17, closing about a sixth of the gap each
    // frame. A frame longer than 0.1 s snaps straight to the target, because Lerp clamps t.
    canvasGroup.alpha = Mathf.Lerp( canvasGroup.alpha, show ? 1f : 0f, Time.deltaTime / 0.1f );

    // Calculate text, if showing
    if ( inBattle )
    {
      // The text is rebuilt even while the panel is faded out.
      tutorialText.text = "It's time for battle!\n";
      switch ( roundStat )
      {
        case eCardStat.Strength:
          tutorialText.text += "STRENGTH IS SCORED BETWEEN 10-100. 100 IS THE BEST POSSIBLE SCORE";
          break;
        case eCardStat.Speed:
          tutorialText.text += "SPEED IS SCORED BETWEEN 0-100. 100 IS THE BEST SPEED SCORE";
          break;
        case eCardStat.GenerationTime:
          tutorialText.text += "REGENERATION TIME IS UNIQUE FOR ALL BACTERIA. BEST SCORES ARE LOWEST TIMES!";
          break;
        case eCardStat.Resistance:
          tutorialText.text += "RESISTANCE IS SCORED BETWEEN 10 AND 100. THE BEST RESISTANCE SCORE IS 100!";
          break;
        case eCardStat.SpecialPower:
          tutorialText.text += "SPECIAL POWER IS SCORED BETWEEN 1 AND 20. HIGHEST SPECIAL POWER SCORE WINS!";
          break;
        case eCardStat.Joker:
          // Joker replaces the whole text, dropping the header, and the draw line below is still
          // appended.
          tutorialText.text = "Jokers change the round, applying a unique rule to determine if they win.";
          break;
      }
      // Appended for every round stat, including None, which gets only the header and this line.
      tutorialText.text += "\nIn the event of a draw, special power is used: SPECIAL POWER IS SCORED BETWEEN 1 AND 20. HIGHEST SPECIAL POWER SCORE WINS!";
    }

    else if ( currentPlayer is SinglePlayerController )
    {
      // None means the local player picks the round stat; otherwise the opponent has already
      // chosen it.
      if ( roundStat == eCardStat.None )
      {
        tutorialText.text = "It's your turn to pick a card, and a stat for this round, then press 'Combat'.\n";
        switch ( playerStat )
        {
          case eCardStat.Strength:
            tutorialText.text += "BACTERIA STRENGTH SCORE SHOWS HOW WELL IT SURVIVES IN THE HUMAN BODY!";
            break;
          case eCardStat.Speed:
            tutorialText.text += "BACTERIA SPEED MEASURES HOW MANY SPECIAL SWIMMING TAILS (TERMED FLAGELLA) YOUR BACTERIA HAS!";
            break;
          case eCardStat.GenerationTime:
            tutorialText.text += "REGENRATION TIME IS THE TIME IN MINUTES IS TAKES FOR YOUR BACTERIA CELL TO DOUBLE! ";
            break;
          case eCardStat.Resistance:
            tutorialText.text += "RESISTANCE MEASURES HOW RESISTANT YOUR BACTERIA IS AGAINST ANTIBIOTICS!";
            break;
          case eCardStat.SpecialPower:
            tutorialText.text += "THE BACTERIAL SPECIAL POWER IS AMAZING AND UNIQUE SKILL IT USES TO SURVIVE AND DOMINATE IN THE HUMAN BODY!";
            break;
          case eCardStat.Joker:
            tutorialText.text += "Jokers change the round.";
            break;
          default:
            // The default case covers None and any stat not listed above.
            tutorialText.text += "Pick a stat using buttons to the left, you can also use the 'Swap Card' button.";
            break;
        }
      }
      else
      {
        // Concatenating the enum prints its member name, for example GenerationTime.
        tutorialText.text = "Your opponent picked " + roundStat + ". Pick a card which will do best.\n";
        // A held Joker against a non-Joker round gets the Joker hint instead of the stat
        // description.
        if ( roundStat != eCardStat.Joker && playerStat == eCardStat.Joker ) tutorialText.text += "Using a Joker will change the round!";
        else switch ( roundStat )
        {
          case eCardStat.Strength:
            tutorialText.text += "Bacteria with the highest strength scores will dominate and outcompete other bacteria in the human body";
            break;
          case eCardStat.Speed:
            tutorialText.text += "BACTERIA WITH HIGH SPEEDS CAN SWIM AROUND THE BODY FASTER GAINING FOOD AND SPACE TO LIVE";
            break;
          case eCardStat.GenerationTime:
            tutorialText.text += "A BACTERIA WHICH CAN MULITPLY VERY QUICKLY FORMS A LARGE COMMUNITY IN THE HUMAN BODY";
            break;
          case eCardStat.Resistance:
            tutorialText.text += "VERY RESISTANT BACTERIA WILL SURVIVE ANTIBIOTIC ATTACKS WHICH WILL KILL LESS RESISTANT BACTERIA!";
            break;
          case eCardStat.SpecialPower:
            tutorialText.text += "DESPERATE TIMES CALL FOR DESPERATE MEASURES! THE SPECIAL POWER HELPS BACTERIA STAY IN THE HUMAN BODY FOR AS LONG AS POSSIBLE! THIS CAN BE BY INCREASING INFECTION OR BY HELPING THE HUMAN HOST!";
            break;
          case eCardStat.Joker:
            // This assignment discards the opponent line above.
            tutorialText.text = "Jokers change the round.";
            break;
        }
      }
    }
    else tutorialText.text = roundStat == eCardStat.None ? "It is your opponents turn, wait for them to pick a card and stat for this round." : "Your opponent is picking a card.";
  }
}
