/*
 * Tests drive the question popup through the shared scene harness and check the answer it reports,
 * the mark on each answer, responses, sound and the loaded question sets. Open returns a list that
 * fills only when the popup reports an answer, so assertions on it come after waits. The sheet
 * tests rebuild from a folder of CSV files and inspect parsed sets, the PlayerPrefs cache and
 * logged errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestionTests : SceneTest
{
    QuestionPopup Popup { get { return scene.questionPopup; } }

    /// <summary>Opens a question from the menu and records each answer it gives, with the marks shown then.</summary>
    List<string> Open(string button)
    {
        var result = new List<string>();
        Do("click " + button);
        // The handler is added after the opening click; each answer event appends "True" or
        // "False", then one mark per answer in popup order.
        Popup.OnAnswered += correct =>
        {
            result.Add(correct.ToString());
            result.AddRange(Popup.answers.Select(answer => answer.Correct ? "correct" : answer.Wrong ? "wrong" : "-"));
        };
        return result;
    }

    QuestionAnswer Right(eQuestionType type)
    {
        // Looks up the displayed question in that type's set and takes its first listed answer as
        // the right one.
        var question = scene.questionDatabase[type].Find(item => item.question == Popup.textQuestion.text);
        return Popup.answers.Find(answer => answer.text.text == question.answers[0]);
    }

    string[] Marks(QuestionAnswer correct, QuestionAnswer wrong = null)
    {
        // With four answers, right at index 1 and wrong at index 3, this gives "-", "correct",
        // "-", "wrong".
        return Popup.answers.Select(answer => answer == correct ? "correct" : answer == wrong ? "wrong" : "-").ToArray();
    }

    [Fact]
    public void RightAnswerIsMarkedCorrect()
    {
        var answered = Open("Easy Questions");
        var right = Right(eQuestionType.Easy);
        Do("click " + right.name);
        Do("click Submit");
        Do("wait 5");

        Assert.Equal(new[] { "True" }.Concat(Marks(right)), answered);
        Assert.Contains(Popup.textQuestion.text, Popup.correctResponses);
        Assert.Equal("Correct", AudioManager.Instance.audioSource.lastPlayed.name);
        Assert.False(Popup.gameObject.activeSelf);
    }

    [Fact]
    public void WrongAnswerIsMarkedAndTheRightOneShown()
    {
        var answered = Open("Hard Questions");
        var right = Right(eQuestionType.Hard);
        var wrong = Popup.answers.First(answer => answer != right);
        Do("click " + wrong.name);
        UnityHost.Click(Popup.buttonSubmit.gameObject);
        // The answer shown as chosen cannot be chosen and submitted again.
        UnityHost.Click(wrong.gameObject);
        UnityHost.Click(Popup.buttonSubmit.gameObject);
        Do("wait 3.5");
        // Read between the waits, while both marks are still shown.
        var look = scene.Look();
        Do("wait 3.5");

        Assert.Equal(new[] { "False" }.Concat(Marks(right, wrong)), answered);
        Assert.Contains(Popup.textQuestion.text, Popup.wrongResponses);
        Assert.Contains($"[Answer {wrong.name}] {wrong.text.text} (Wrong)", look);
        Assert.Contains($"[Answer {right.name}] {right.text.text} (Correct)", look);
    }

    [Fact]
    public void TimeoutEndsTheQuestionUnanswered()
    {
        var answered = Open("Easy Questions");
        var right = Right(eQuestionType.Easy);
        Do("wait 15");
        // Nothing is reported after 15 seconds; by 25 the timeout reports "False" with only the
        // right answer marked.
        Assert.Empty(answered);
        Do("wait 10");

        Assert.Equal(new[] { "False" }.Concat(Marks(right)), answered);
    }

    [Fact]
    public void OpinionTakesAnyAnswer()
    {
        var answered = Open("Opinion Questions");
        // Skips answers with empty text.
        var choice = Popup.answers.Last(answer => answer.text.text.Length > 0);
        Do("click " + choice.name);
        Do("click Submit");
        Do("wait 5");

        Assert.Equal(new[] { "True" }.Concat(Marks(choice)), answered);
    }

    [Fact]
    public void DownloadedSheetsReplaceTheBundledOnesAndAreCached()
    {
        // Sheet 1 feeds the easy set, and its raw text is cached under "question1".
        var sheet = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sheets", "1.csv"));
        Assert.Equal(6, scene.questionDatabase.QuestionsEasy.Count);
        Assert.Equal(6, scene.questionDatabase.Opinions.Count);
        Assert.Equal(sheet, PlayerPrefs.GetString("question1"));
        Assert.Empty(errors);
    }

    [Fact]
    public void MissingSheetKeepsTheBundledSet()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // Without sheet 1 the easy set keeps its bundled five, nothing is cached and a download
        // error is logged.
        foreach (var gid in new[] { "0", "2", "3" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, "sheets", gid + ".csv"), Path.Combine(folder, gid + ".csv"));
        Rebuild(folder);

        Assert.Equal(5, scene.questionDatabase.QuestionsEasy.Count);
        Assert.Equal(6, scene.questionDatabase.QuestionsHard.Count);
        Assert.Equal(string.Empty, PlayerPrefs.GetString("question1"));
        Assert.Contains(errors, error => error.StartsWith("Failed to download database: "));
    }

    [Fact]
    public void QuotedFieldsKeepTheirCommasAndQuotes()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // The header row is skipped, quoted commas stay in the field, and a doubled quote becomes
        // one.
        File.WriteAllText(Path.Combine(folder, "1.csv"), "Question,Answer\n\"Which, of these, is \"\"good\"\"?\",\"Yes, this\",No\n");
        Rebuild(folder);

        var easy = Assert.Single(scene.questionDatabase.QuestionsEasy);
        Assert.Equal("Which, of these, is \"good\"?", easy.question);
        Assert.Equal(new[] { "Yes, this", "No" }, easy.answers);
    }

    [Fact]
    public void BadRowsAreSkippedAndASheetWithNoGoodRowGivesNone()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        // Rows with one answer or no question are dropped; sheet 2 has no good row, so the hard
        // set stays bundled.
        File.WriteAllText(Path.Combine(folder, "1.csv"), "Question,Answer\nOne answer only?,Yes\n,No question,Yes\nTwo answers?,Yes,No\n");
        File.WriteAllText(Path.Combine(folder, "2.csv"), "Question,Answer\nOne answer only?,Yes\n");
        Rebuild(folder);

        var easy = Assert.Single(scene.questionDatabase.QuestionsEasy);
        Assert.Equal("Two answers?", easy.question);
        Assert.Equal(new[] { "Yes", "No" }, easy.answers);
        Assert.Equal(5, scene.questionDatabase.QuestionsHard.Count);
        Assert.Contains(errors, error => error.StartsWith("System.FormatException"));

        // Once a cached sheet with no good row is in place, re-enabling leaves the hard set null
        // and the popup shows the load-failure text.
        PlayerPrefs.SetString("question2", "Question,Answer\nOne answer only?,Yes\n");
        scene.questionDatabase.enabled = false;
        scene.questionDatabase.enabled = true;
        Assert.Null(scene.questionDatabase.QuestionsHard);
        Do("click Hard Questions");
        Assert.Equal("Questions could not be loaded from the database at this time.", Popup.textQuestion.text);
    }
}
