/*
 * Keeps four question lists, one per sheet gid, parsed from CSV text. OnEnable first fills them
 * from PlayerPrefs or, failing that, from text assets under Resources, so questions are usable at
 * once. It then starts one download per sheet; each download that parses is cached in PlayerPrefs
 * and re-read into its list. A list stays null when no source for it parses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class QuestionDatabase : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Filled with databaseID as {0} and the sheet gid as {1}.
    /// </summary>
    public string formatDatabaseURL = "https://docs.google.com/spreadsheets/d/{0}/export?format=csv&id={0}&gid={1}";
    /// <summary>
    /// PlayerPrefs key for a sheet's cached CSV, one key per gid.
    /// </summary>
    public const string formatQuestionKey = "question{0}";
    /// <summary>
    /// Resources path for a sheet's bundled fallback text, one per gid.
    /// </summary>
    public const string formatResourcesPath = "Questions/{0}";
    #endregion
    #region Properties
    public string databaseID;
    [Header("Sheets (gid)")]
    public string questionsInGame;
    public string questionsEasy;
    public string questionsHard;
    public string opinions;
    /// <summary>
    /// Maps a question type to its list. It returns null for any other value, and also when that
    /// list failed to load.
    /// </summary>
    public List<Question> this[eQuestionType type]
    {
        get
        {
            switch (type)
            {
                case eQuestionType.Easy: return QuestionsEasy;
                case eQuestionType.Hard: return QuestionsHard;
                case eQuestionType.InGame: return QuestionsInGame;
                case eQuestionType.Opinion: return Opinions;
                default: return null;
            }
        }
    }
    public List<Question> QuestionsEasy { get; private set; }
	public List<Question> QuestionsHard { get; private set; }
	public List<Question> QuestionsInGame { get; private set; }
	public List<Question> Opinions { get; private set; }
    #endregion
    #region Methods
    /// <summary>
    /// Parses CSV into questions, returning null rather than an empty list or an exception.
    /// </summary>
    List<Question> Deserialize(string data)
    {
        try
        {
            var result = new List<Question>();
            // Blank lines are removed here, so the first non-blank line is the one skipped as the
            // header.
            var rows = data.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 1; i < rows.Length; ++i)
            {
                var columns = SplitColumns(rows[i]);
                // A row needs question text in its first column and at least three non-empty
                // cells, counting the question: a question and two answers.
                if (columns[0].Length == 0) continue;
                if (columns.FindAll(s => s.Length > 0).Count < 3) continue;

                var question = columns[0];
                columns.RemoveAt(0);

                // The first answer column is the correct answer. Blank cells are dropped, so later
                // answers shift left; for example, the row "Q,A,,B" gives answers {A, B}.
                result.Add(new Question() { question = question, answers = columns.FindAll(s => s.Length > 0).ToArray() });
            }

            // A sheet with no usable rows counts as a failure and is caught below, like a parse
            // error or null input.
            if (result.Count == 0) throw new FormatException();

            return result;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    // Splits a CSV row on its commas, but not on those inside a quoted field ("a, b" or "say ""hi""").
    static List<string> SplitColumns(string row)
    {
        var columns = new List<string>();
        var column = new StringBuilder();
        var quoted = false;

        for (int i = 0; i < row.Length; ++i)
        {
            if (row[i] == '"')
            {
                // Inside quotes, a doubled quote adds one literal quote and skips the second; any
                // other quote toggles quoting and is not kept.
                if (quoted && i + 1 < row.Length && row[i + 1] == '"') column.Append(row[++i]);
                else quoted = !quoted;
            }
            else if (row[i] == ',' && !quoted)
            {
                columns.Add(column.ToString());
                column.Length = 0;
            }
            else column.Append(row[i]);
        }

        // The last field has no trailing comma, so it is added after the loop; an empty row yields
        // one empty column.
        columns.Add(column.ToString());
        return columns;
    }

    /// <summary>
    /// Looks for cached text first and the bundled asset second, and logs an error and returns an
    /// empty string when neither has data.
    /// </summary>
    string Load(string gid)
    {
        var data = PlayerPrefs.GetString(string.Format(formatQuestionKey, gid), string.Empty);

        if (string.IsNullOrEmpty(data))
        {
            var resourceQuestions = Resources.Load<TextAsset>(string.Format(formatResourcesPath, gid));
            if (resourceQuestions != null)
            {
                data = resourceQuestions.text;
            }
        }

        if (string.IsNullOrEmpty(data))
        {
            Debug.LogError("Failed to load database: " + gid);
        }

        return data;
    }

    void LoadDatabase()
    {
        Debug.Log("Loading Question Database");

        // Each list loads independently, so one failed sheet leaves only that list null.
        QuestionsInGame = Deserialize(Load(questionsInGame));
        QuestionsEasy = Deserialize(Load(questionsEasy));
        QuestionsHard = Deserialize(Load(questionsHard));
        Opinions = Deserialize(Load(opinions));
    }

    /// <summary>
    /// onComplete runs only when the request succeeded and its text parsed, after the text is
    /// cached, so a failed download keeps the earlier cache.
    /// </summary>
    IEnumerator Download(string gid, Action<string> onComplete = null)
    {
        var request = new WWW(string.Format(formatDatabaseURL, databaseID, gid));

        yield return request;

        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.LogError("Failed to download database: " + request.error);
            yield break;
        }

        var questions = Deserialize(request.text);
        if (questions == null) yield break;

        // Raw CSV is cached only after it has parsed, so a bad download never replaces a working
        // cache.
        PlayerPrefs.SetString(string.Format(formatQuestionKey, gid), request.text);

        Debug.Log("Downloaded question database: " + gid);

        if (onComplete != null)
        {
            // Passes the gid so the callback can reload from the cache just written.
            onComplete(gid);
        }
    }
    #endregion
    #region Unity
    void OnEnable()
    {
        // Runs before the downloads start, so the lists have data while the requests are pending.
        LoadDatabase();
        
        // The callback re-parses through Load, which now finds the freshly cached text in
        // PlayerPrefs.
        StartCoroutine(Download(questionsInGame, (gid) => { QuestionsInGame = Deserialize(Load(gid)); }));
        StartCoroutine(Download(questionsEasy, (gid) => { QuestionsEasy = Deserialize(Load(gid)); }));
        StartCoroutine(Download(questionsHard, (gid) => { QuestionsHard = Deserialize(Load(gid)); }));
        StartCoroutine(Download(opinions, (gid) => { Opinions = Deserialize(Load(gid)); }));
    }
    #endregion
}
