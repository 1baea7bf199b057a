/*
 * Plays the gameplay overlay animations: fight text, the versus splash, the result screen, the
 * scores and selection panels, and the player-swap and turn indicators. Every reference is
 * optional, and each method does nothing when its target is unassigned. FightText and Versus
 * return their coroutine, or null with no animator, so callers can yield on them to wait for the
 * overlay. Both overlays hide their object at the end, and OnDisable hides them as well.
 */
using System.Collections;
using UnityEngine;

public class GameplayUI : MonoBehaviour
{
    #region Fade IDs
    /// <summary>
    /// Hashed once, so triggers are set by id rather than by string on every call.
    /// </summary>
    static int parameterDraw = Animator.StringToHash("Draw");
    static int parameterFight = Animator.StringToHash("Fight");
    static int parameterReady = Animator.StringToHash("Ready");
    static int parameterHide = Animator.StringToHash("Hide");
    static int parameterShow = Animator.StringToHash("Show");
    #endregion
    #region Animators
    public Animator fightText;
    public Animator resultScreen;
    public Animator scores;
    public Animator selection;
    public Animator versus;
    public SwapPlayer swapPlayer;
    public TurnIndicator turnIndicator;
    #endregion
    #region Methods
    public Coroutine FightText(eFightText state)
    {
        // Returning null keeps a caller's yield valid; yielding null simply waits one frame.
        return fightText
            ? StartCoroutine(_FightText(state))
            : null;
    }

    public Coroutine Versus()
    {
        return versus
            ? StartCoroutine(_Versus())
            : null;
    }

    public void ResultScreen(eResultScreen result)
    {
        if (!resultScreen) return;

        // A result outside the four cases leaves the screen shown with no trigger set.
        resultScreen.gameObject.SetActive(true);

        switch (result)
        {
            case eResultScreen.BacteriaBot:
                resultScreen.SetTrigger("BacteriaBot");
                break;
            case eResultScreen.Player1:
                resultScreen.SetTrigger("Player1");
                break;
            case eResultScreen.Player2:
                resultScreen.SetTrigger("Player2");
                break;
            case eResultScreen.You:
                resultScreen.SetTrigger("You");
                break;
        }
    }

    public void Scores(bool show)
    {
        if (scores)
        {
            scores.SetTrigger(show
                ? parameterShow
                : parameterHide);
        }
    }

    public void Selection(bool show)
    {
        if (selection)
        {
            selection.SetTrigger(show
                ? parameterShow
                : parameterHide);
        }
    }

    public void SwapPlayer(eTurnIndicator player)
    {
        if (swapPlayer)
        {
            swapPlayer.SetPlayer(player);
        }
    }

    public void TurnIndicator(eTurnIndicator turn)
    {
        if (turnIndicator)
        {
            turnIndicator.SetTurn(turn);
        }
    }

    IEnumerator _FightText(eFightText state)
    {
        fightText.gameObject.SetActive(true);

        // Ready has two steps: show the text, wait for input, then fire Ready again and wait
        // before hiding.
        if (state == eFightText.Ready)
        {
            fightText.SetTrigger(parameterReady);

            yield return StartCoroutine(Coroutines.WaitForAnimation(fightText, 0));
            yield return StartCoroutine(Coroutines.WaitForInput());

            fightText.SetTrigger(parameterReady);

            yield return StartCoroutine(Coroutines.WaitForAnimation(fightText, 0));
        }
        else
        {
            // "Fight" or "Draw"
            fightText.SetTrigger(state == eFightText.Draw
                ? parameterDraw
                : parameterFight);

            yield return StartCoroutine(Coroutines.WaitForAnimation(fightText, 0));
        }

        fightText.gameObject.SetActive(false);
        yield break;
    }

    IEnumerator _Versus()
    {
        versus.gameObject.SetActive(true);

        yield return StartCoroutine(Coroutines.WaitForAnimator(versus, 0));

        versus.gameObject.SetActive(false);
    }
    #endregion
    #region Unity
    /// <summary>
    /// Hides the overlays so none is still showing when the UI is enabled again.
    /// </summary>
    void OnDisable()
    {
        if (fightText) fightText.gameObject.SetActive(false);
        if (resultScreen) resultScreen.gameObject.SetActive(false);
        if (versus) versus.gameObject.SetActive(false);
    }
    #endregion
}
