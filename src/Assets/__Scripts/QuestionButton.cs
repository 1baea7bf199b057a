/*
 * Button hook that opens the linked popup with the configured question type.
 */
using UnityEngine;

public class QuestionButton : MonoBehaviour
{
    #region Fields
    public eQuestionType questionType;
    public QuestionPopup popup;
    #endregion
    #region Methods
    public void OpenQuestion()
    {
        popup.Open(questionType);
    }
    #endregion
}
