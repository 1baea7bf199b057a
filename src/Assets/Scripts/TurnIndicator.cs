/*
 * Shows whose turn it is on a coloured, labelled badge. SetTurn stores the new turn and restarts
 * UpdateDisplay, which shrinks the badge to nothing in code with Hide, then restyles it and lets
 * the animator show it and, for human turns, fire Move. The running coroutine reads currentTurn,
 * so a later SetTurn changes what it displays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TurnIndicator : MonoBehaviour
{
  /// <summary>
  /// Hashed once, so each SetTrigger and SetBool call skips the string-to-id lookup.
  /// </summary>
  static int parameterMove = Animator.StringToHash("Move"), parameterShow = Animator.StringToHash("Show"), parameterThinking = Animator.StringToHash("Thinking");

  public Color colorPlayer1, colorPlayer2;

  [Header("References")]
  public Animator animator;
  public Image image;
  public Text text;
  public GameManager gameManager;

  /// <summary>
  /// Handle of the latest UpdateDisplay run, passed to the next run so that run can stop it.
  /// </summary>
  Coroutine current;
  eTurnIndicator currentTurn;

  public void SetTurn( eTurnIndicator turn )
  {
    // Repeat calls with the same turn return early, so the badge is not animated again.
    if ( currentTurn == turn ) return;
    currentTurn = turn;
    current = StartCoroutine( UpdateDisplay( current ) );
  }

  IEnumerator Hide()
  {
    // The animator is switched off so it does not overwrite the scale set below on each frame.
    animator.enabled = false;
    var rectTransform = image.rectTransform;
    var scale = rectTransform.localScale;
    var scaleTo = Vector3.zero;
    // Shrink time scales with the current height, capped at 1: scale.y 0.5 gives 0.125 s, and an
    // already-zero scale skips the loop.
    float elapsedTime = 0f, duration = 0.25f * Mathf.Min( scale.y, 1f );

    while ( elapsedTime < duration )
    {
      yield return null;
      elapsedTime += Time.deltaTime;
      rectTransform.localScale = Vector3.Lerp( scale, scaleTo, elapsedTime / duration );
    }

    rectTransform.localScale = scaleTo;
  }

  IEnumerator UpdateDisplay( Coroutine previous )
  {
    if ( previous != null ) StopCoroutine( previous );

    yield return StartCoroutine( Hide() );
    // None leaves the badge hidden at zero scale.
    if ( currentTurn == eTurnIndicator.None ) yield break;

    // Set current display
    var rectTransform = image.rectTransform;
    var anchor = new Vector2( 0.5f, 0.5f );
    var scale = Vector3.zero;
    rectTransform.anchorMin = rectTransform.anchorMax = anchor;
    rectTransform.localScale = scale;
    // Every turn other than Player1, AI included, gets colorPlayer2.
    image.color = currentTurn == eTurnIndicator.Player1 ? colorPlayer1 : colorPlayer2;
    if ( currentTurn == eTurnIndicator.AI ) text.text = "Bacteria Bot is thinking";
    else if ( currentTurn == eTurnIndicator.Player1 ) text.text = gameManager.LocalMultiplayer ? "Player 1" : "Your turn!";
    else text.text = "Player 2";

    // Animate towards
    animator.enabled = true;
    // Clears a Move trigger left set by an earlier run so it cannot fire during Show.
    animator.ResetTrigger( parameterMove );
    animator.SetBool( parameterThinking, currentTurn == eTurnIndicator.AI );
    animator.SetTrigger( parameterShow );
    yield return StartCoroutine( Coroutines.WaitForAnimation( animator, 0 ) );
    yield return new WaitForSeconds( 1f );
    // AI turns stay in place with Thinking set; human turns get Move after a one-second hold.
    if ( currentTurn != eTurnIndicator.AI ) animator.SetTrigger( parameterMove );
  }

  void OnEnable()
  {
    // Starts hidden: centred, zero scale and animator off until the first UpdateDisplay.
    animator.enabled = false;
    var rectTransform = image.rectTransform;
    var anchor = new Vector2( 0.5f, 0.5f );
    var scale = Vector3.zero;
    rectTransform.anchorMax = rectTransform.anchorMin = anchor;
    rectTransform.localScale = scale;
  }
}
