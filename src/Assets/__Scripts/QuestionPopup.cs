/*
 * Runs one question or opinion poll in the popup. Open picks a random entry of the requested type
 * and fills the answer slots, and choosing a slot enables the submit button. Submit or the timer's
 * timeout runs Result, which reveals the outcome over several waits, raises OnAnswered and fades
 * the popup out. Fading to zero deactivates the object, and OnDisable and OnEnable reset the slots
 * and remove or add the selection handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestionPopup : MonoBehaviour
{
    #region Nested Types
    public enum eAnswer
    {
        A, B, C, D
    }
    #endregion
    #region Delegates and Events
    /// <summary>
    /// Raised with true for a right answer or any finished opinion. It is raised with false for a
    /// wrong answer, a timeout on a question, or Close.
    /// </summary>
    public event Action<bool> OnAnswered;
    #endregion
    #region Fields
    public float questionTime;
    public float resultTime;
    public string[] correctResponses;
    public string[] wrongResponses;
    /// <summary>
    /// Slot holding the correct answer; it is null for opinions, which have no right answer.
    /// </summary>
    QuestionAnswer correctAnswer;
    [Header("References")]
    public QuestionDatabase questionDatabase;
    public List<QuestionAnswer> answers;
    public Button buttonSubmit;
    public QuestionTimer timer;
    public Text textQuestion;
    #endregion
    #region Methods
    public void Close()
    {
        // Listeners treat closing the popup as a failed answer.
        if (OnAnswered != null) OnAnswered(false);

        StartCoroutine(ToAlpha(0));
    }

    public void Open(eQuestionType type)
    {
        // Activating the object runs OnEnable first, which hooks up the slot handlers before any
        // content is set.
        gameObject.SetActive(true);

        var collection = questionDatabase[type];
        
        // A null list means the sheet failed to load. The message is shown as an opinion with no
        // answers, so every slot is disabled.
        if (collection == null)
        {
            SetOpinion(new Question { question = "Questions could not be loaded from the database at this time.", answers = new string[] {} });
        }
        else if (type == eQuestionType.Opinion)
        {
            // Opinions leave correctAnswer null, which Result uses to accept any pick.
            SetOpinion(collection.Random());
        }
        else
        {
            SetQuestion(collection.Random());
        }

        StartCoroutine(ToAlpha(1));
    }

    /// <summary>
    /// Fills the question text and the slots, then fades them in and starts the countdown.
    /// </summary>
    public void SetOpinion(Question question)
    {
        correctAnswer = null;

        Initialize();
        textQuestion.text = question.question;

        // Works on a copy, so question.answers keeps the correct answer at index 0 for SetQuestion
        // to match against.
        var shuffledAnswers = question.answers.Clone() as string[];
        shuffledAnswers.Shuffle();

        for (int i = 0; i < answers.Count; i++)
        {
            // Slots beyond the answer count stay empty and disabled; for example, three answers in
            // four slots disables the fourth.
            var noAnswer = (i >= shuffledAnswers.Length);

            answers[i].Disabled = noAnswer;
            answers[i].text.text = noAnswer
                ? string.Empty
                : shuffledAnswers[i];
        }

        textQuestion.CrossFadeAlpha(1, 0.5f, true);
        answers.ForEach(answer => answer.text.CrossFadeAlpha(1, 0.5f, true));

        timer.SetTimer(questionTime);
    }

    public void SetQuestion(Question question)
    {
        SetOpinion(question);
        // Matches on the displayed text after the shuffle; if two answers share text, the first
        // slot showing it is taken.
        correctAnswer = answers.Find(answer => answer.text.text == question.answers[0]);
    }

    /// <summary>
    /// Clears the slot flags, disables submit, stops the timer and fades the text out, so each new
    /// question starts blank.
    /// </summary>
    void Initialize()
    {
        answers.ForEach(answer => answer.Reset());
        buttonSubmit.interactable = false;

        timer.StopTimer();

        textQuestion.CrossFadeAlpha(0, 0.5f, true);
        answers.ForEach(answer => answer.text.CrossFadeAlpha(0, 0.5f, true));
    }

    public void OnAnswerSelect(QuestionAnswer answer)
    {
        // Only one slot is selected at a time.
        answers.ForEach((_answer) => { _answer.Selected = false; });
        answer.Selected = true;

        buttonSubmit.interactable = true;
    }

    public void OnAnswerSubmit()
    {
        StartCoroutine(Result());
    }

    public void OnTimeout()
    {
        // Clearing the selection makes a timeout count as no answer, which Result scores as wrong
        // for a question.
        answers.ForEach(answer => answer.Selected = false);
        StartCoroutine(Result());
    }

    IEnumerator Result()
    {
        // Stopping the timer keeps a timeout from starting a second Result after a submit.
        // Removing the handlers locks the choice during the reveal.
        buttonSubmit.interactable = false;
        timer.StopTimer();
        answers.ForEach(answer => answer.OnSelect -= OnAnswerSelect);

        QuestionAnswer selectedAnswer = null;

        answers.ForEach((answer) =>
        {
            // Unselected slots are greyed out; selectedAnswer stays null if nothing is selected.
            if (answer.Selected) selectedAnswer = answer;
            else answer.Disabled = true;
        });

        yield return new WaitForSeconds(resultTime);

        // Question path: the text is swapped for a random right or wrong response, a wrong pick is
        // marked and held on screen, then the correct slot is shown.
        if (correctAnswer != null)
        {
            textQuestion.CrossFadeAlpha(0, 0.25f, true);

            yield return new WaitForSeconds(0.5f);

            AudioManager.Instance.PlayQuestionResponse(selectedAnswer == correctAnswer);
            textQuestion.text = (selectedAnswer == correctAnswer)
                ? correctResponses.Random()
                : wrongResponses.Random();

            textQuestion.CrossFadeAlpha(1, 0.25f, true);

            yield return new WaitForSeconds(0.5f);

            // A wrong pick gets an extra resultTime so it is seen before the correct slot lights
            // up.
            if (selectedAnswer != null && selectedAnswer != correctAnswer)
            {
                selectedAnswer.Wrong = true;
                yield return new WaitForSeconds(resultTime);
            }

            // Re-enabled because it was disabled above along with the other unselected slots.
            correctAnswer.Disabled = false;
            correctAnswer.Correct = true;
        }
        else if (selectedAnswer != null)
        {
            // Opinion path: whichever slot was chosen is shown as accepted.
            selectedAnswer.Correct = true;
        }

        yield return new WaitForSeconds(resultTime);

        // Opinions always report true.
        if (OnAnswered != null) OnAnswered(correctAnswer == null
            ? true
            : selectedAnswer == correctAnswer);

        // Started as a separate coroutine; ToAlpha deactivates the object at the end, which runs
        // OnDisable.
        StartCoroutine(ToAlpha(0));
        yield break;
    }

    /// <summary>
    /// Fades the CanvasGroup from its current alpha over 0.5 s of unscaled time, and deactivates
    /// the object only when the target is 0.
    /// </summary>
    IEnumerator ToAlpha(float alpha)
    {
        const float FADE_TIME = 0.5f;
        var canvasGroup = GetComponent<CanvasGroup>();
        var fromAlpha = canvasGroup.alpha;
        var elapsedTime = 0.0f;

        while (elapsedTime < FADE_TIME)
        {
            yield return null;
            elapsedTime += Time.unscaledDeltaTime;
            canvasGroup.alpha = Mathf.Lerp(fromAlpha, alpha, elapsedTime / FADE_TIME);
        }

        canvasGroup.alpha = alpha;
        gameObject.SetActive(alpha > 0);
    }
    #endregion
    #region Unity
    void OnDisable()
    {
        Initialize();
        // Unsubscribes again in case Result did not run; removing a handler that is not attached
        // has no effect.
        answers.ForEach(answer => answer.OnSelect -= OnAnswerSelect);
    }

    void OnEnable()
    {
        Initialize();
        // The handlers are re-added on each activation because Result removes them.
        answers.ForEach(answer => answer.OnSelect += OnAnswerSelect);
    }
    #endregion
}
