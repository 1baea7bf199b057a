/*
 * On each enable, labels one side of the match from GameManager.LocalMultiplayer. A label with ai
 * set reads "Player 2" or "Bacteria Bot", and any other reads "Player 1" or "You".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModePlayerName : MonoBehaviour
{
    #region Fields
    public bool ai = false;
    #endregion
    #region Unity
    void OnEnable()
    {
        var text = GetComponent<Text>();
        var gameManager = FindObjectOfType<GameManager>();

        if (ai)
        {
            text.text = gameManager.LocalMultiplayer ? "Player 2" : "Bacteria Bot";
        }
        else
        {
            text.text = gameManager.LocalMultiplayer ? "Player 1" : "You";
        }
    }
    #endregion
}
