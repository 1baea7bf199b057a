/*
 * Tutorial screen that fades its CanvasGroup in and out. Each time it is enabled, it plays a
 * scripted demo on its StatControllers and then makes the button clickable. Open activates the
 * object first, because coroutines cannot start on an inactive one. ToAlpha deactivates the object
 * once the fade reaches zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
  public Button button;
  public StatController[] statControllers;
  /// <summary>
  /// The running fade, stopped before a new one starts so two fades never compete over alpha.
  /// </summary>
  Coroutine fade;

  public void Close()
  {
    if ( fade != null ) StopCoroutine( fade );
    fade = StartCoroutine( ToAlpha( 0f ) );
  }

  public void Open()
  {
    gameObject.SetActive( true );
    if ( fade != null ) StopCoroutine( fade );
    fade = StartCoroutine( ToAlpha( 1f ) );
  }

  IEnumerator RunTutorial()
  {
    // The demo takes 6 + 1.5n seconds for n controllers, for example 10.5 s for three, in scaled
    // time.
    yield return new WaitForSeconds( 2f );

    // Select all stats
    foreach ( var stat in statControllers )
    {
      stat.Selected = true;
      yield return new WaitForSeconds( 1.5f );
      stat.Selected = false;
    }

    yield return new WaitForSeconds( 1f );

    // Lock all stats
    foreach ( var stat in statControllers )
    {
      stat.Locked = true;
    }
    yield return new WaitForSeconds( 1f );

    // Unlock all stats
    foreach ( var stat in statControllers )
    {
      stat.Locked = false;
    }

    yield return new WaitForSeconds( 1f );

    // Toggle all jokers
    foreach ( var stat in statControllers )
    {
      stat.Joker = true;
    }

    yield return new WaitForSeconds( 1f );

    // Toggle all jokers
    foreach ( var stat in statControllers )
    {
      stat.Joker = false;
    }

    button.interactable = true;
  }

  IEnumerator ToAlpha( float alpha )
  {
    var canvasGroup = GetComponent<CanvasGroup>();
    float elapsedTime = 0f, duration = 0.5f;
    float fromAlpha = canvasGroup.alpha;

    while ( elapsedTime < duration )
    {
      yield return null;
      // Unscaled time keeps the fade running even when Time.timeScale is 0.
      elapsedTime += Time.unscaledDeltaTime;
      canvasGroup.alpha = Mathf.Lerp( fromAlpha, alpha, elapsedTime / duration );
    }

    canvasGroup.alpha = alpha;
    gameObject.SetActive( alpha > 0f );
  }

  void OnEnable()
  {
    // The button stays locked until RunTutorial finishes.
    button.interactable = false;
    foreach ( var stat in statControllers )
    {
      stat.enabled = false;
      stat.Selected = stat.Locked = stat.Joker = false;
    }

    StartCoroutine( RunTutorial() );
  }
}
