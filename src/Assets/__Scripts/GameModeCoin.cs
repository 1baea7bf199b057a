/*
 * On each enable, shows the player-versus-player mesh when GameManager reports local multiplayer,
 * otherwise the player-versus-bot mesh.
 */
using UnityEngine;

public class GameModeCoin : MonoBehaviour
{
    #region Fields
    public Mesh playerVSBot;
    public Mesh playerVSPlayer;
    #endregion
    #region Unity
    void OnEnable()
    {
        var meshFilter = GetComponent<MeshFilter>();
        var gameManager = FindObjectOfType<GameManager>();

        meshFilter.mesh = gameManager.LocalMultiplayer ? playerVSPlayer : playerVSBot;
    }
    #endregion
}
