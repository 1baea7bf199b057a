/*
 * Plays the example scene end to end through SceneTest: each Do step is a text command such as a
 * click on a named object, a key press or a wait, and scene gives access to the scene's parts. The
 * tests cover both game modes, the tutorial, menu states, the card gallery and scoring rules, and
 * several require that nothing was logged to errors. RoundsScoreByTheirRules swaps in its own bots
 * and deck and listens to GameEvents for each round's stat, draws and winners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>Calls back when its object is shown.</summary>
    class Shown : MonoBehaviour
    {
        /// <summary>
        /// Set onShown before the object is first enabled, since OnEnable calls it without a null
        /// check.
        /// </summary>
        public Action onShown;
        void OnEnable() { onShown(); }
    }

    Animator ResultScreen { get { return scene.gameplayUI.resultScreen; } }

    /// <summary>
    /// Plays turns until the result screen shows, at most 200 so a stuck game cannot loop forever;
    /// an open question popup is answered with A and Submit and given 4 s instead of a turn.
    /// Returns how many questions came up.
    /// </summary>
    int Play(Action turn)
    {
        var questions = 0;
        for (int i = 0; i < 200 && !ResultScreen.gameObject.activeInHierarchy; i++)
        {
            if (scene.questionPopup.gameObject.activeInHierarchy)
            {
                questions++;
                Do("click A");
                Do("click Submit");
                Do("wait 4");
                continue;
            }
            turn();
        }
        return questions;
    }

    [Fact]
    public void SinglePlayerGameEndsOnTheResultOfItsScores()
    {
        Do("click Single Player");
        var questions = Play(() =>
        {
            Do("click Strength");
            Do("click Combat");
        });

        var you = int.Parse(scene.playerScore.text);
        var bot = int.Parse(scene.opponentScore.text);
        Assert.True(ResultScreen.gameObject.activeInHierarchy);
        Assert.True(you + bot > 0);
        Assert.True(questions >= 2, "a question every two of the five rounds");
        // The result screen's animator has a bool for each winner; a tie is expected to show the
        // player's win.
        Assert.True(ResultScreen.GetBool(you >= bot ? "You" : "BacteriaBot"));
        Assert.Empty(errors);
    }

    [Fact]
    public void LocalGameEndsOnTheResultOfItsScores()
    {
        Do("click Local Multiplayer");
        Assert.Equal("Player 1", scene.root.GetComponentsInChildren<Text>().First(text => text.name == "Player Name").text);
        var questions = Play(() =>
        {
            // Each local turn starts with a key press, then picks Strength and fights; local play
            // is expected to ask no questions.
            Do("key");
            Do("click Strength");
            Do("click Combat");
        });

        var player1 = int.Parse(scene.playerScore.text);
        var player2 = int.Parse(scene.opponentScore.text);
        Assert.Equal(0, questions);
        Assert.True(player1 + player2 > 0);
        Assert.True(ResultScreen.GetBool(player1 >= player2 ? "Player1" : "Player2"));
        Assert.Empty(errors);
    }

    [Fact]
    public void TutorialRunsItsLessonsToGameOver()
    {
        // A lesson comes in its turn: the lost round's lesson after the card's stamp.
        var firstWin = scene.root.GetComponentsInChildren<TutorialPlayerController>(true)[0].firstWin;
        var resultShown = new List<CardController.eResult>();
        // Each time the first-win lesson appears, records the result of the card object named Card
        // at position 1.
        firstWin.gameObject.AddComponent<Shown>().onShown = () => resultShown.Add(scene.root.GetComponentsInChildren<CardController>().First(card => card.name.StartsWith("Card ") && card.Position == 1).Result);
        Do("click Tutorial");
        var lessons = new List<string>();
        for (int i = 0; i < 800 && !scene.gameOverLesson.gameObject.activeInHierarchy; i++)
        {
            // Cycles four inputs, one a step, for up to 800 steps until the game-over lesson
            // shows; each lesson's name is kept the first time it is found active.
            Do(new[] { "click Continue", "key", "click Speed", "click Combat" }[i % 4]);
            lessons.AddRange(scene.root.GetComponentsInChildren<TutorialContent>().Select(lesson => lesson.name).Except(lessons));
        }

        Assert.True(scene.gameOverLesson.gameObject.activeInHierarchy);
        Assert.Equal(scene.gameOverLesson.content[0], scene.gameOverLesson.bubble0Text.text);
        Assert.Equal(new[] { "Intro Lesson", "Cards Lesson", "Bots Turn Lesson", "First Win Lesson", "Points Lesson", "New Round Lesson", "Sneaky Lesson", "Game Over Lesson" }, lessons);
        Assert.Equal("2", scene.playerScore.text);
        Assert.Equal("1", scene.opponentScore.text);
        Assert.Equal(new[] { CardController.eResult.Lose }, resultShown);
        Assert.Empty(errors);
    }

    [Fact]
    public void SyncOfADisabledPlayerFinishesOnceItIsEnabledAgain()
    {
        Do("click Single Player");
        var bot = scene.gameManager.singlePlayerControllers[1];
        var synced = false;
        // The callback must not run while the bot is disabled, and must run within a second after
        // it is enabled again.
        bot.Sync(() => synced = true);
        bot.enabled = false;
        UnityHost.Run(1);
        Assert.False(synced);
        bot.enabled = true;
        UnityHost.Run(1);
        Assert.True(synced);
    }

    [Fact]
    public void GameWithoutItsOptionalAnimatorsLeavesCleanly()
    {
        // Removing the two animator references checks that starting and leaving a game copes
        // without them.
        scene.gameplayUI.versus = null;
        scene.gameplayUI.fightText = null;
        Do("click Single Player");
        Do("click Main Menu");

        Assert.True(Active("MainMenu"));
        Assert.Empty(errors);
    }

    [Fact]
    public void MenuRunsTheGameOnlyOnTheGameScreen()
    {
        Do("click Settings");
        Assert.Equal(UIStateManager.eState.Settings, scene.menu.State);
        Assert.False(Active("MainMenu"));
        Do("click Back");
        Do("click About");
        Assert.Contains("[Product] Immunify", scene.Look());
        Do("click Back");
        Assert.True(Active("MainMenu"));
        // The game manager runs only on the game screen: off in the menu, on with two players in
        // single play, and off with its player list cleared after Main Menu.
        Assert.False(scene.gameManager.enabled);

        Do("click Single Player");
        Assert.True(scene.gameManager.enabled);
        Assert.Equal(2, scene.gameManager.Players.Count);
        Do("click Main Menu");
        Assert.False(scene.gameManager.enabled);
        Assert.Null(scene.gameManager.Players);
        Assert.True(Active("MainMenu"));
        Assert.False(Active("Game"));
    }

    [Fact]
    public void TimedTransitionFiresOnlyWhileItsScreenShows()
    {
        // Built inactive with a RectTransform under MainMenu, so the transition's state and timer
        // are set before it starts.
        var splash = new GameObject("Splash", typeof(RectTransform));
        splash.SetActive(false);
        splash.transform.SetParent(UnityHost.Objects.First(item => item.name == "MainMenu").transform);
        var transition = splash.AddComponent<UIStateTransition>();
        transition.state = UIStateManager.eState.About;
        transition.timed = 1;
        splash.SetActive(true);
        Do("wait 1.5");
        Assert.Equal(UIStateManager.eState.About, scene.menu.State);

        scene.Click("Back");
        scene.Click("Settings");
        // MainMenu is hidden once Settings shows, so the splash's timer must not fire: two seconds
        // later the state is still Settings.
        Do("wait 2");
        Assert.Equal(UIStateManager.eState.Settings, scene.menu.State);
    }

    [Fact]
    public void GalleryTurnsItsPagesAndHoldsAtTheEnds()
    {
        Do("click Cards");
        Do("click Previous Page");
        Assert.Equal(0, scene.pageView.CurrentPage);
        Assert.Contains("[Escherichia coli] Escherichia coli", scene.Look());

        Do("click Next Page");
        Assert.Equal(1, scene.pageView.CurrentPage);
        Assert.DoesNotContain("[Escherichia coli]", scene.Look());
        Assert.Contains("[Bacillus subtilis] Bacillus subtilis", scene.Look());

        // Three clicks reach the last page, 4; the other three hold there.
        for (int i = 0; i < 6; i++) Do("click Next Page");
        Assert.Equal(4, scene.pageView.CurrentPage); // 17 cards, 4 a page.
        Assert.Contains("[White Blood Cell] White Blood Cell", scene.Look());
        Do("click Previous Page");
        Assert.Equal(3, scene.pageView.CurrentPage);
    }

    [Fact]
    public void RoundsScoreByTheirRules()
    {
        // Three bots in tutorial mode, with a fixed deck: they play their cards in the order dealt.
        var slots = scene.root.GetComponentsInChildren<CardController>(true);
        var game = scene.gameManager.transform.parent;
        // Card and Player 2 Card get new tutorial bots on their own objects under the game,
        // disabled and built inactive; Bot Card reuses the scene's bot. Each takes the slots named
        // with its prefix and a space, so Card does not catch Player 2 Card's slots, and gets a
        // select duration range of 0.1 to 0.2.
        var bots = new[] { "Card", "Player 2 Card", "Bot Card" }.Select(prefix =>
        {
            var bot = scene.root.GetComponentsInChildren<TutorialAIController>(true)[0];
            if (prefix != "Bot Card")
            {
                var botObject = new GameObject(prefix + " Bot", typeof(RectTransform));
                botObject.SetActive(false);
                botObject.transform.SetParent(game);
                bot = botObject.AddComponent<TutorialAIController>();
                bot.enabled = false;
                bot.scoreText = botObject.AddComponent<Text>();
                botObject.SetActive(true);
            }
            bot.cardControllers = slots.Where(slot => slot.name.StartsWith(prefix + " ")).ToList();
            bot.selectDurationRange = new Vector2(0.1f, 0.2f);
            return bot;
        }).ToArray();

        // A plain bad bacterium with generation time 1000 and resistance 10; only strength and
        // special power vary.
        Func<int, int, Card> bacterium = (strength, specialPower) =>
        {
            var card = ScriptableObject.CreateInstance<Card>();
            card.type = eCardType.BadBacteria;
            card.strength = strength;
            card.generationTime = 1000;
            card.resistance = 10;
            card.specialPower = specialPower;
            return card;
        };
        var database = CardDatabase.Instance.Cards;
        scene.gameManager.tutorialControllers = bots;
        // Two bacteria share strength 100 and differ in special power, 12 against 10, which lets
        // special power settle round 1's strength draw.
        scene.gameManager.tutorialCards = new[]
        {
            bacterium(100, 12), database.Find(card => card.name == "Antibiotic"),
            bacterium(100, 10), database.Find(card => card.name == "White Blood Cell"),
            bacterium(50, 1), database.Find(card => card.name == "Lactococcus lactis"),
        };

        var stats = new List<eCardStat>();
        var draws = new List<int>();
        var winners = new List<IPlayerController>();
        Action<eCardStat> onStat = stat => stats.Add(stat);
        Action<List<IPlayerController>> onDraw = players => draws.Add(players.Count);
        Action<List<IPlayerController>> onGameOver = players => winners.AddRange(players);
        // The handlers are removed in finally because GameEvents is static and would keep
        // collecting for later tests.
        GameEvents.OnRoundStatUpdate += onStat;
        GameEvents.OnBattleDraw += onDraw;
        GameEvents.OnGameOver += onGameOver;
        try
        {
            Do("click Tutorial");
            // Waits in one-second steps, at most 60, until game over is reported.
            for (int i = 0; i < 60 && winners.Count == 0; i++) Do("wait 1");
        }
        finally
        {
            GameEvents.OnRoundStatUpdate -= onStat;
            GameEvents.OnBattleDraw -= onDraw;
            GameEvents.OnGameOver -= onGameOver;
        }

        Assert.True(errors.Count == 0, string.Join("\n", errors));
        // Round 1: two bacteria draw on strength and special power decides; the winner scores for both others.
        // Round 2: the two jokers draw with no tie-break, and each scores for the one player who did not win.
        Assert.Equal(new[] { eCardStat.Strength, eCardStat.SpecialPower, eCardStat.Joker }, stats);
        Assert.Equal(new[] { 2 }, draws);
        // Round 1 gives its winner 2 and round 2 gives each joker player 1, so the round-1 winner
        // ends on 3, the other joker player on 1 and the third on 0.
        Assert.Equal(new[] { 3, 1, 0 }, scene.gameManager.Players.Select(player => player.score));
        Assert.Equal(new IPlayerController[] { bots[0] }, winners);
    }
}
