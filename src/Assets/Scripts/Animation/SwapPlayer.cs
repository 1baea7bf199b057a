/*
 * Shows "Player 1" or "Player 2" via the animator's Show trigger for those two values and fires
 * Hide for any other, leaving the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapPlayer : MonoBehaviour
{
  static int parameterHide = Animator.StringToHash("Hide"), parameterShow = Animator.StringToHash("Show");

  public Animator animator;
  public Text text;

  public void SetPlayer( eTurnIndicator player )
  {
    bool visible = player == eTurnIndicator.Player1 || player == eTurnIndicator.Player2;
    if ( visible ) text.text = player == eTurnIndicator.Player1 ? "Player 1" : "Player 2";
    animator.SetTrigger( visible ? parameterShow : parameterHide );
  }
}
