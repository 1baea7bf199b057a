// The host's part, as the Unity scene file and player would do it: builds the game's objects in code
// (each inactive until its fields are set), runs frames on simulated time and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the components that Build wires together, so that Command, Click, Look and Visible can
/// reach them afterwards. Build sets every field before it returns.
/// </summary>
public class Scene
{
    #region Fields
    public GameObject root;
    public UIStateManager menu;
    public GameManager gameManager;
    public QuestionDatabase questionDatabase;
    public QuestionPopup questionPopup;
    public UIPageView pageView;
    public GameplayUI gameplayUI;
    /// <summary>
    /// The same object as the tutorial player's game-over lesson; the chained assignment in
    /// BuildGame stores it in both places.
    /// </summary>
    public TutorialContent gameOverLesson;
    /// <summary>
    /// These score labels are shared. playerScore is written by You, Player 1 and Student, and
    /// opponentScore by the bot and Player 2. Both start at "0".
    /// </summary>
    public Text playerScore, opponentScore;
    /// <summary>
    /// The main menu's mode buttons toggle this object: it is shown for Single Player and Tutorial
    /// and hidden for Local Multiplayer.
    /// </summary>
    GameObject hint;
    #endregion
    #region Building
    /// <summary>Builds the scene and activates it.</summary>
    /// <param name="sheetsFolder">Where the question spreadsheet's CSV exports are (stubs/sheets beside the build).</param>
    public static Scene Build(string sheetsFolder = null)
    {
        Application.productName = "Immunify";
        // The audio fields are filled only when no source is assigned, so a manager that already
        // has a source keeps its own clips.
        var audio = AudioManager.Instance;
        if (audio.audioSource == null)
        {
            // Missing art: blank placeholder clips.
            audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
            // There are three button clips and one UI clip; only their names tell them apart.
            audio.buttonSounds = new[] { new AudioClip { name = "Button 0" }, new AudioClip { name = "Button 1" }, new AudioClip { name = "Button 2" } };
            audio.uiSounds = new[] { new AudioClip { name = "Replay" } };
            audio.correctResponse = new AudioClip { name = "Correct" };
            audio.wrongResponse = new AudioClip { name = "Wrong" };
        }

        var scene = new Scene();
        // The root starts inactive and is activated only at the end of Build. In Unity, Awake and
        // OnEnable of components under an inactive object wait until it is activated, so every
        // child gets its fields assigned first.
        scene.root = Make("Scene", null, false);
        // With no folder given, the CSV exports are read from a "sheets" folder beside the running
        // build.
        scene.BuildQuestions(sheetsFolder ?? Path.Combine(AppContext.BaseDirectory, "sheets"));
        // BuildQuestions must run first: BuildMenu's question buttons and the Human wiring in
        // BuildGame read questionPopup, which would still be null otherwise.
        scene.BuildMenu();
        scene.root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Every object gets a RectTransform. SetParent with worldPositionStays false keeps the
    /// object's local values. A null parent makes a top-level object, as used for the root.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // A null action leaves the button without a listener, as with Swap, which the player
        // controllers listen to instead.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Animator MakeAnimator(string name, Transform parent, bool active = true)
    {
        return Make(name, parent, active).AddComponent<Animator>();
    }

    /// <summary>
    /// Adds a name label and five stat labels, one for each of the five stats that Card.GetStat
    /// reads. All labels carry the object's own name, so Look lists them under the card's name.
    /// </summary>
    static CardDisplay MakeCardDisplay(GameObject gameObject)
    {
        var display = gameObject.AddComponent<CardDisplay>();
        display.markedColor = new Color(1, 0.8f, 0);
        display.nameText = Label(gameObject.name, gameObject.transform);
        display.statTexts = Enumerable.Range(0, 5).Select(i => Label(gameObject.name, gameObject.transform)).ToArray();
        return display;
    }

    /// <summary>
    /// The Animator and CardDisplay sit on the same object as the CardController. Visible looks for
    /// CardController on an ancestor to hide face-down cards.
    /// </summary>
    static CardController MakeSlot(string name, Transform parent)
    {
        var slot = Make(name, parent);
        var controller = slot.AddComponent<CardController>();
        controller.animator = slot.AddComponent<Animator>();
        controller.cardDisplay = MakeCardDisplay(slot);
        return controller;
    }

    void BuildQuestions(string sheetsFolder)
    {
        questionDatabase = Make("Question Database", root.transform).AddComponent<QuestionDatabase>();
        questionDatabase.formatDatabaseURL = new Uri(Path.Combine(Path.GetFullPath(sheetsFolder), "x")).AbsoluteUri.TrimEnd('x') + "{1}.csv";
        questionDatabase.databaseID = "immunify";
        questionDatabase.questionsInGame = "0";
        questionDatabase.questionsEasy = "1";
        questionDatabase.questionsHard = "2";
        questionDatabase.opinions = "3";

        // The popup starts inactive with alpha 0. Visible treats alpha below 0.01 as hidden, so
        // Look shows none of its texts until the popup raises the alpha.
        var popupObject = Make("Question Popup", root.transform, false);
        popupObject.AddComponent<CanvasGroup>().alpha = 0;
        questionPopup = popupObject.AddComponent<QuestionPopup>();
        questionPopup.questionTime = 20;
        questionPopup.resultTime = 1;
        questionPopup.correctResponses = new[] { "Correct!", "Well done!" };
        questionPopup.wrongResponses = new[] { "Wrong!", "Not quite!" };
        questionPopup.questionDatabase = questionDatabase;
        questionPopup.textQuestion = Label("Question", popupObject.transform);
        questionPopup.answers = new List<QuestionAnswer>();
        // Each answer object holds the QuestionAnswer and its Image, with its label as a child.
        // Mark depends on this layout: it looks for the QuestionAnswer on the label's parent.
        foreach (var letter in new[] { "A", "B", "C", "D" })
        {
            var answerObject = Make(letter, popupObject.transform);
            var answer = answerObject.AddComponent<QuestionAnswer>();
            answer.image = answerObject.AddComponent<Image>();
            answer.text = Label("Answer " + letter, answerObject.transform);
            answer.correctColor = new Color(0, 1, 0);
            answer.wrongColor = new Color(1, 0, 0);
            answer.selectedColor = new Color(1, 1, 0);
            answer.disabledColor = new Color(0.5f, 0.5f, 0.5f);
            questionPopup.answers.Add(answer);
        }
        // Submit calls the popup directly. The timer and the popup are given references to each
        // other below.
        questionPopup.buttonSubmit = MakeButton("Submit", popupObject.transform, questionPopup.OnAnswerSubmit);
        var timerObject = Make("Timer", popupObject.transform);
        var timer = timerObject.AddComponent<QuestionTimer>();
        timer.questionPopup = questionPopup;
        timer.text = Label("Time", timerObject.transform);
        timer.imageTransform = (RectTransform)Make("Timer Bar", timerObject.transform).transform;
        timer.imageTransform.gameObject.AddComponent<Image>();
        questionPopup.timer = timer;
    }

    void BuildMenu()
    {
        // The menu object itself stays active; only its child screens are switched on and off.
        var menuObject = Make("Menu", root.transform);
        menu = menuObject.AddComponent<UIStateManager>();
        menu.animator = menuObject.AddComponent<Animator>();
        menu.defaultState = UIStateManager.eState.MainMenu;
        // As the menu's animator would: show only the screen of the state.
        menu.OnStateChange = state =>
        {
            // Enumerating a Transform yields its children. The list is taken once, before any of
            // them is switched.
            var screens = menuObject.transform.Cast<Transform>().ToList();
            screens.FindAll(screen => screen.name != state.ToString()).ForEach(screen => screen.gameObject.SetActive(false));
            screens.FindAll(screen => screen.name == state.ToString()).ForEach(screen =>
            {
                screen.GetComponent<CanvasGroup>().alpha = 1;
                screen.gameObject.SetActive(true);
            });
        };

        // Each screen starts inactive and gets a CanvasGroup, which the state handler above sets
        // on every screen it shows.
        Func<string, Transform> screenOf = name =>
        {
            var screen = Make(name, menuObject.transform, false);
            screen.AddComponent<CanvasGroup>();
            return screen.transform;
        };
        var mainMenu = screenOf("MainMenu");
        var settings = screenOf("Settings");
        var about = screenOf("About");
        var cards = screenOf("Cards");
        var game = screenOf("Game");

        // BuildGame fills gameManager and hint, which the mode buttons below read when they are
        // clicked.
        BuildGame(game);

        Label("Title", mainMenu, "Immunify");
        // The hints speak to one player against the bot: the two-player game hides them.
        StateButton("Single Player", mainMenu, UIStateManager.eState.Game, () => { gameManager.LocalMultiplayer = false; gameManager.Tutorial = false; hint.SetActive(true); });
        StateButton("Local Multiplayer", mainMenu, UIStateManager.eState.Game, () => { gameManager.LocalMultiplayer = true; gameManager.Tutorial = false; hint.SetActive(false); });
        StateButton("Tutorial", mainMenu, UIStateManager.eState.Game, () => { gameManager.LocalMultiplayer = false; gameManager.Tutorial = true; hint.SetActive(true); });
        StateButton("Cards", mainMenu, UIStateManager.eState.Cards);
        StateButton("Settings", mainMenu, UIStateManager.eState.Settings);
        StateButton("About", mainMenu, UIStateManager.eState.About);
        // Adds one question button per type, named "Easy Questions", "Hard Questions" and "Opinion
        // Questions".
        foreach (var type in new[] { eQuestionType.Easy, eQuestionType.Hard, eQuestionType.Opinion })
        {
            var questionButton = Make(type + " Questions", mainMenu).AddComponent<QuestionButton>();
            questionButton.questionType = type;
            questionButton.popup = questionPopup;
            questionButton.gameObject.AddComponent<Button>().onClick.AddListener(questionButton.OpenQuestion);
        }

        Label("Settings Title", settings, "Settings");
        StateButton("Back", settings, UIStateManager.eState.MainMenu);

        var productInformation = Make("Product", about).AddComponent<ProductInformation>();
        productInformation.text = productInformation.gameObject.AddComponent<Text>();
        StateButton("Back", about, UIStateManager.eState.MainMenu);

        // The gallery is a ScrollRect whose content holds one item per card. UIPageView pages
        // through that content.
        var gallery = Make("Card Gallery", cards);
        ((RectTransform)gallery.transform).sizeDelta = new Vector2(1080, 1200);
        var scrollRect = gallery.AddComponent<ScrollRect>();
        var content = Make("Gallery Content", gallery.transform);
        scrollRect.content = (RectTransform)content.transform;
        pageView = gallery.AddComponent<UIPageView>();
        pageView.scrollRect = scrollRect;
        pageView.horizontalLayoutGroup = content.AddComponent<HorizontalLayoutGroup>();
        // Visible uses this page size: an item at index i is shown only when i / 4 equals
        // CurrentPage. For example, index 6 is on page 1.
        pageView.contentPerPage = 4;
        // Items follow the database's card order and are named after their cards; each item
        // displays its own card.
        foreach (var card in CardDatabase.Instance.Cards)
        {
            var item = Make(card.name, content.transform);
            MakeCardDisplay(item);
            item.AddComponent<CardDisplayCard>().card = card;
        }
        MakeButton("Previous Page", cards, pageView.PreviousPage);
        MakeButton("Next Page", cards, pageView.NextPage);
        StateButton("Back", cards, UIStateManager.eState.MainMenu);
    }

    /// <summary>
    /// The optional action runs before Trigger on every click.
    /// </summary>
    static void StateButton(string name, Transform parent, UIStateManager.eState state, Action before = null)
    {
        var buttonObject = Make(name, parent);
        var transition = buttonObject.AddComponent<UIStateTransition>();
        transition.state = state;
        buttonObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            if (before != null) before();
            transition.Trigger();
        });
    }

    void BuildGame(Transform game)
    {
        // RoundBeginManager lives on the Game screen object itself. The GameManager is added
        // disabled, and Build leaves it disabled.
        var roundBegin = game.gameObject.AddComponent<RoundBeginManager>();
        var managerObject = Make("Game Manager", game);
        gameManager = managerObject.AddComponent<GameManager>();
        gameManager.enabled = false;
        roundBegin.gameManager = gameManager;

        // Gameplay UI.
        var ui = Make("Gameplay UI", game);
        gameplayUI = ui.AddComponent<GameplayUI>();
        // The versus, fight text and result screen start inactive; scores, selection, swap player
        // and turn indicator start active.
        gameplayUI.versus = MakeAnimator("Versus", ui.transform, false);
        gameplayUI.fightText = MakeAnimator("Fight Text", ui.transform, false);
        gameplayUI.scores = MakeAnimator("Scores", ui.transform);
        gameplayUI.selection = MakeAnimator("Selection", ui.transform);
        gameplayUI.resultScreen = MakeAnimator("Result Screen", ui.transform, false);
        // SwapPlayer is added to the object created by MakeAnimator, so GetComponent finds that
        // same Animator.
        gameplayUI.swapPlayer = MakeAnimator("Swap Player", ui.transform).gameObject.AddComponent<SwapPlayer>();
        gameplayUI.swapPlayer.animator = gameplayUI.swapPlayer.GetComponent<Animator>();
        gameplayUI.swapPlayer.text = Label("Swap Player Text", gameplayUI.swapPlayer.transform);
        var turnIndicator = MakeAnimator("Turn Indicator", ui.transform).gameObject.AddComponent<TurnIndicator>();
        turnIndicator.animator = turnIndicator.GetComponent<Animator>();
        turnIndicator.image = turnIndicator.gameObject.AddComponent<Image>();
        turnIndicator.text = Label("Turn", turnIndicator.transform);
        turnIndicator.colorPlayer1 = new Color(0, 0.5f, 1);
        turnIndicator.colorPlayer2 = new Color(1, 0.3f, 0.3f);
        turnIndicator.gameManager = gameManager;
        gameplayUI.turnIndicator = turnIndicator;

        // The coin toss starts inactive. Its MeshFilter sits beside GameModeCoin, which holds one
        // mesh for each mode.
        var coinToss = MakeAnimator("Coin Toss", game, false);
        coinToss.gameObject.AddComponent<MeshFilter>();
        var coin = coinToss.gameObject.AddComponent<GameModeCoin>();
        coin.playerVSBot = new Mesh { name = "Player vs Bot" };
        coin.playerVSPlayer = new Mesh { name = "Player vs Player" };

        // There are two name labels; the opponent's is flagged ai. The score labels start at "0".
        Label("Player Name", game).gameObject.AddComponent<GameModePlayerName>();
        playerScore = Label("Player Score", game, "0");
        Label("Opponent Name", game).gameObject.AddComponent<GameModePlayerName>().ai = true;
        opponentScore = Label("Opponent Score", game, "0");

        // Stats, combat and swap.
        var stats = Make("Stats", game).AddComponent<StatGroupController>();
        // The stat is computed as Strength + i, so the names must follow the enum order that
        // Card.CardMax also loops over. For example, i = 2 gives Speed.
        stats.statControllers = new[] { "Strength", "Generation Time", "Speed", "Resistance", "Special Power" }.Select((name, i) =>
        {
            var statObject = Make(name, stats.transform);
            var statController = statObject.AddComponent<StatController>();
            statController.stat = eCardStat.Strength + i;
            statController.animator = statObject.AddComponent<Animator>();
            statObject.AddComponent<LockedColor>().buttonBackground = statObject.AddComponent<Image>();
            return statController;
        }).ToArray();
        // Combat calls stats.Select, and the same Button is wrapped by the CombatButton that the
        // stat group holds.
        var combat = MakeButton("Combat", game, stats.Select);
        stats.combatButton = combat.gameObject.AddComponent<CombatButton>();
        stats.combatButton.button = combat;
        var swap = MakeButton("Swap", game, null); // The players' controllers listen to it.
        // TutorialVisible on the Swap button reads the game manager.
        var tutorialVisible = swap.gameObject.AddComponent<TutorialVisible>();
        tutorialVisible.gamemanager = gameManager;
        StateButton("Main Menu", game, UIStateManager.eState.MainMenu);

        // Card slots: the human players share one set, the second local player and the bot have their own.
        var slots = Make("Cards", game).transform;
        // You, Player 1 and Student share the first pair of slots. Player 2 and the bot each get
        // their own pair, all under one "Cards" object.
        var playerSlots = new List<CardController> { MakeSlot("Card 1", slots), MakeSlot("Card 2", slots) };
        var player2Slots = new List<CardController> { MakeSlot("Player 2 Card 1", slots), MakeSlot("Player 2 Card 2", slots) };
        var botSlots = new List<CardController> { MakeSlot("Bot Card 1", slots), MakeSlot("Bot Card 2", slots) };

        // Tutorial.
        var tutorialArrows = Make("Tutorial Arrows", game, false);
        // The hint object is active but its alpha is 0, so Look hides its text until the alpha is
        // raised.
        hint = Make("Hint", game);
        var context = hint.AddComponent<TutorialContextSensitive>();
        context.tutorialEnabled = true;
        context.canvasGroup = hint.AddComponent<CanvasGroup>();
        context.canvasGroup.alpha = 0;
        context.tutorialText = Label("Hint Text", hint.transform);
        var lessons = Make("Lessons", game).transform;
        var reset = game.gameObject.AddComponent<GameObjectReset>();
        reset.enable = new[] { swap.gameObject };
        reset.disable = new[] { tutorialArrows };

        // Players.
        var players = Make("Players", game).transform;
        // The human player shows its cards and allows hover; roundsPerQuestion is 2.
        var you = Player<SinglePlayerController>("You", players, playerSlots, playerScore, true);
        you.roundsPerQuestion = 2;
        Human(you, coinToss, swap, stats);
        // One bot object serves both the single-player and the tutorial pairs below. Its cards are
        // not shown.
        var bot = Player<TutorialAIController>("Bacteria Bot", players, botSlots, opponentScore, false);
        bot.selectDurationRange = new Vector2(0.5f, 1.5f);
        var player1 = Player<LocalMultiplayerController>("Player 1", players, playerSlots, playerScore, false);
        var player2 = Player<LocalMultiplayerController>("Player 2", players, player2Slots, opponentScore, false);
        // Both local players share the coin toss, Swap, UI and stats; only Player 1 gets
        // uiControl.
        foreach (var local in new[] { player1, player2 })
        {
            local.coinToss = coinToss;
            local.coinTossDelay = 0.5f;
            local.swapButton = swap;
            local.gameplayUI = gameplayUI;
            local.statGroupController = stats;
        }
        player1.uiControl = true;

        // Student is passed to Human, which takes a SinglePlayerController, so it gets the same
        // coin, Swap, popup and stats wiring as You.
        var student = Player<TutorialPlayerController>("Student", players, playerSlots, playerScore, true);
        Human(student, coinToss, swap, stats);
        student.tutorialArrows = tutorialArrows;
        // Each lesson gets exactly as many strings as its type name counts: six here, three, one,
        // two and four below.
        student.intro = Lesson<SixPartTutorial>("Intro Lesson", lessons,
            "Welcome to Immunify! Bacteria live everywhere, even inside you.",
            "Some bacteria are good for you, some are bad.",
            "Each card is a bacterium with five stats.",
            "Each round the leader picks a card and a stat.",
            "Then everyone plays a card, and the best stat wins the round.",
            "The coin decides who leads first. Good luck!");
        student.cards = Lesson<ThreePartTutorial>("Cards Lesson", lessons,
            "You are the leader: your selected card is the one you play.",
            "Pick Speed or Generation Time with the stat buttons.",
            "Then press Combat.");
        student.botsTurn = Lesson<SingleTutorialRight>("Bots Turn Lesson", lessons,
            "The Bacteria Bot has played its card. Press any key to fight!");
        student.draw = Lesson<SingleTutorialLeft>("Draw Lesson", lessons,
            "A draw! Special power decides who wins.");
        student.firstWin = Lesson<TwoPartTutorial>("First Win Lesson", lessons,
            "The Bacteria Bot won this round.",
            "The winner leads the next round.");
        student.points = Lesson<SingleTutorialLeft>("Points Lesson", lessons,
            "The winner scores a point for each player it beat.");
        student.newRound = Lesson<FourPartTutorial>("New Round Lesson", lessons,
            "A new round: the Bacteria Bot picked the stat.",
            "Your selected card will fight.",
            "Jokers change the round with a rule of their own.",
            "Press Combat when you are ready.");
        student.sneaky = Lesson<TwoPartTutorial>("Sneaky Lesson", lessons,
            "Sneaky! A joker beats any bacterium...",
            "...unless the bacterium is invisible to immune systems.");
        student.gameOver = gameOverLesson = Lesson<SingleTutorialLeft>("Game Over Lesson", lessons,
            "Game over! The player with the most points wins. Now try a real game.");

        // A hand size of 2 matches the two slots each player has.
        gameManager.handSize = 2;
        gameManager.deckSize = 10;
        gameManager.gameplayUI = gameplayUI;
        // There is one controller pair per mode. The menu buttons set LocalMultiplayer and
        // Tutorial before the Game screen opens.
        gameManager.singlePlayerControllers = new IPlayerController[] { you, bot };
        gameManager.localMultiplayerControllers = new IPlayerController[] { player1, player2 };
        gameManager.tutorialControllers = new IPlayerController[] { student, bot };
        // Tutorial cards are looked up by name in this order. List.Find returns null for a name
        // that is not in the database, which would leave a null entry.
        gameManager.tutorialCards = new[]
        {
            "Escherichia coli", "Antibiotic", "Bacillus subtilis", "Vibrio cholerae", "Mycobacterium tuberculosis", "Lactococcus lactis"
        }.Select(name => CardDatabase.Instance.Cards.Find(card => card.name == name)).ToArray();
    }

    /// <summary>
    /// Each controller starts disabled; hovering is allowed exactly when its cards are shown.
    /// </summary>
    static T Player<T>(string name, Transform parent, List<CardController> slots, Text score, bool showCards) where T : DisplayController
    {
        var player = Make(name, parent).AddComponent<T>();
        player.enabled = false;
        player.cardControllers = slots;
        player.scoreText = score;
        player.showCards = showCards;
        player.allowHover = showCards;
        return player;
    }

    /// <summary>
    /// Wiring shared by the two human controller types; the bot and the local players set their own
    /// fields instead.
    /// </summary>
    void Human(SinglePlayerController player, Animator coinToss, Button swap, StatGroupController stats)
    {
        player.coinToss = coinToss;
        player.coinTossDelay = 0.5f;
        player.swapButton = swap;
        player.gameplayUI = gameplayUI;
        player.questionPopup = questionPopup;
        player.statGroupController = stats;
    }

    /// <summary>
    /// Each lesson starts inactive and has two text bubbles, each with a "Press Continue" prompt
    /// that starts hidden. Its Continue button calls SetPressed(true).
    /// </summary>
    static T Lesson<T>(string name, Transform parent, params string[] content) where T : TutorialContent
    {
        var lessonObject = Make(name, parent, false);
        var lesson = lessonObject.AddComponent<T>();
        lesson.animator = lessonObject.AddComponent<Animator>();
        lesson.content = content;
        lesson.readTime = 1;
        lesson.sequenceInterval = 0.5f;
        lesson.bubble0Text = Label("Bubble 0", lessonObject.transform);
        lesson.bubble1Text = Label("Bubble 1", lessonObject.transform);
        lesson.bubble0Prompt = Label("Prompt 0", lessonObject.transform, "Press Continue", false);
        lesson.bubble1Prompt = Label("Prompt 1", lessonObject.transform, "Press Continue", false);
        MakeButton("Continue", lessonObject.transform, () => lesson.SetPressed(true));
        return lesson;
    }
    #endregion
    #region Commands
    /// <summary>Runs one command: click NAME, key, wait SECONDS, look or quit.</summary>
    /// <returns>False on quit.</returns>
    public bool Command(string line, TextWriter output)
    {
        // The line is split into at most two parts, so "click Single Player" keeps the space
        // inside the name. A blank line yields "" and is ignored.
        var words = line.Trim().Split(new[] { ' ' }, 2);
        switch (words[0])
        {
            case "":
                return true;
            case "quit":
                return false;
            case "look":
                output.Write(Look());
                return true;
            // Key and click leave the switch with break and fall through to the two-second run
            // below. All other commands return early.
            case "key":
                UnityHost.PressKey();
                break;
            case "click":
                var name = words.Length > 1 ? words[1].Trim() : string.Empty;
                // A failed click still runs the two seconds below.
                if (!Click(name))
                    output.WriteLine($"Nothing named '{name}' can be clicked.");
                break;
            case "wait":
                float seconds;
                // The invariant culture makes "wait 0.5" read the point as a decimal point in any
                // locale. A missing or bad number prints a message and runs no time.
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine("wait takes a number of seconds.");
                    return true;
                }
                UnityHost.Run(seconds);
                return true;
            default:
                output.WriteLine("Commands: click NAME, key, wait SECONDS, look, quit.");
                return true;
        }
        // Each key or click advances two seconds of simulated time.
        UnityHost.Run(2);
        return true;
    }

    /// <summary>Clicks every active object of that name, without running frames.</summary>
    /// <returns>False when none of them could be clicked.</returns>
    public bool Click(string name)
    {
        // The matches are copied to a list before clicking, because a click may change which
        // objects are active. The call comes before "|| clicked", so every match is clicked even
        // after one succeeds; the result is true when any click worked. Names repeat, such as
        // "Back" on three screens, but only active ones match.
        return UnityHost.Objects.Where(gameObject => gameObject.activeInHierarchy && gameObject.name == name).ToList().Aggregate(false, (clicked, gameObject) => UnityHost.Click(gameObject) || clicked);
    }

    /// <summary>What the screen shows: the visible texts, what can be clicked, the set parameters of active animators.</summary>
    public string Look()
    {
        // The result lists the menu state, then the visible texts, the names that can be clicked,
        // and the set animator parameters.
        var look = new StringBuilder($"Screen: {menu.State}\n");
        var objects = UnityHost.Objects.Where(gameObject => gameObject.activeInHierarchy).ToList();
        foreach (var text in objects.Select(gameObject => gameObject.GetComponent<Text>()))
        {
            // A text must be active, non-empty, pass Visible, and have a cross-fade alpha above 0.
            // Newlines are replaced so that each text stays on one line.
            if (text && text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text) && Visible(text.transform) && text.crossFadeAlpha > 0)
                look.Append($"  [{text.name}] {text.text.Replace("\n", " ")}{Mark(text)}\n");
        }
        // Objects with a Button count whenever they are interactable, without a visibility check.
        // Other objects need a click handler and must pass Visible. Repeated names are listed
        // once.
        var clickable = objects.Where(gameObject =>
        {
            var button = gameObject.GetComponent<Button>();
            if (button) return button.interactable;
            return gameObject.GetComponent<IPointerClickHandler>() != null && Visible(gameObject.transform);
        }).Select(gameObject => gameObject.name).Distinct();
        look.Append($"Clickable: {string.Join(", ", clickable)}\n");
        foreach (var animator in objects.Select(gameObject => gameObject.GetComponent<Animator>()))
        {
            if (animator && animator.isActiveAndEnabled && animator.SetParameters.Any())
                look.Append($"  <{animator.name}> {string.Join(", ", animator.SetParameters)}\n");
        }
        return look.ToString();
    }

    /// <summary>The mark that an answer's colour shows, e.g. " (Wrong)"; empty for other texts.</summary>
    static string Mark(Text text)
    {
        // Only the label that an answer holds as its text gets a mark. Correct outranks Wrong,
        // then Selected, then Disabled; for example, an answer that is both selected and wrong
        // shows " (Wrong)".
        var answer = text.transform.parent != null ? text.transform.parent.GetComponent<QuestionAnswer>() : null;
        if (answer == null || answer.text != text) return string.Empty;
        var mark = answer.Correct ? "Correct" : answer.Wrong ? "Wrong" : answer.Selected ? "Selected" : answer.Disabled ? "Disabled" : null;
        return mark != null ? $" ({mark})" : string.Empty;
    }

    /// <summary>Hidden: under a transparent canvas group or a zero scale, on a card that is face down, or on another page of the gallery.</summary>
    bool Visible(Transform transform)
    {
        // Walks from the object up through every ancestor; any hiding ancestor hides the object.
        // Only the x scale is checked.
        for (var item = transform; item != null; item = item.parent)
        {
            var canvasGroup = item.GetComponent<CanvasGroup>();
            var card = item.GetComponent<CardController>();
            if ((canvasGroup != null && canvasGroup.alpha < 0.01f) || item.localScale.x == 0) return false;
            // A card slot hides its texts while its card is not shown or no card is set.
            if (card != null && (!card.Show || card.Card == null)) return false;
            if (item.parent != null && item.parent == pageView.scrollRect.content)
            {
                // For a gallery item, this finds its index among the content's children. For
                // example, with 4 per page, index 5 is shown only on page 1.
                var index = Enumerable.Range(0, item.parent.childCount).First(i => item.parent.GetChild(i) == item);
                if (index / pageView.contentPerPage != pageView.CurrentPage) return false;
            }
        }
        return true;
    }
    #endregion
}
