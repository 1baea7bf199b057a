/*
 * Plays four speech-bubble steps, content[0] to content[3], alternating between bubble 0 and
 * bubble 1. By its IsTimed flag, each step either shows the prompt and waits for pressed, or hides
 * the prompt and waits readTime. pressed is cleared after each step so the next wait needs a new
 * press, and sequenceInterval separates the steps. content needs at least four entries, or
 * indexing throws.
 */
using System.Collections;
using UnityEngine;

public class FourPartTutorial : TutorialContent
{
  /// <summary>
  /// True makes that step advance after readTime instead of waiting for a press.
  /// </summary>
  public bool FirstIsTimed, SecondIsTimed, ThirdIsTimed, FourthIsTimed;
  public GameObject JokerArrows;

  protected override IEnumerator Tutorial()
  {
    // Play first bubble
    bubble0Text.text = content[0];
    animator.SetTrigger( Animator.StringToHash( "Bubble 0 IN" ) );

    // If timed, show for a second then continue to next, otherwise wait for press
    if ( !FirstIsTimed )
    {
      bubble0Prompt.gameObject.SetActive( true );
      yield return StartCoroutine( WaitForButton() );
    }
    else
    {
      bubble0Prompt.gameObject.SetActive( false );
      yield return new WaitForSeconds( readTime );
    }

    // Reset pressed value
    SetPressed( false );

    // Hide first bubble
    animator.SetTrigger( Animator.StringToHash( "Bubble 0 OUT" ) );

    // Wait a second between each sequence
    yield return new WaitForSeconds( sequenceInterval );
    bubble1Text.text = content[1];
    animator.SetTrigger( Animator.StringToHash( "Bubble 1 IN" ) );

    // Wait for input
    if ( !SecondIsTimed )
    {
      bubble1Prompt.gameObject.SetActive( true );
      yield return StartCoroutine( WaitForButton() );
    }
    else
    {
      bubble1Prompt.gameObject.SetActive( false );
      yield return new WaitForSeconds( readTime );
    }

    SetPressed( false );
    animator.SetTrigger( Animator.StringToHash( "Bubble 1 OUT" ) );
    yield return new WaitForSeconds( sequenceInterval );
    bubble0Text.text = content[2];
    animator.SetTrigger( Animator.StringToHash( "Bubble 0 IN" ) );

    // Wait for input
    if ( !ThirdIsTimed )
    {
      bubble0Prompt.gameObject.SetActive( true );
      yield return StartCoroutine( WaitForButton() );
    }
    else 
    {
      bubble0Prompt.gameObject.SetActive( false );
      yield return new WaitForSeconds( readTime );
    }

    SetPressed( false );
    animator.SetTrigger( Animator.StringToHash( "Bubble 0 OUT" ) );
    yield return new WaitForSeconds( sequenceInterval );
    bubble1Text.text = content[3];
    animator.SetTrigger( Animator.StringToHash( "Bubble 1 IN" ) );

    // Wait for input
    if ( !FourthIsTimed )
    {
      bubble1Prompt.gameObject.SetActive( true );
      yield return StartCoroutine( WaitForButton() );
    }
    else 
    {
      // JokerArrows appear only when the fourth step is timed, and are turned off after that step
      // either way.
      if ( JokerArrows != null ) JokerArrows.SetActive( true );
      bubble1Prompt.gameObject.SetActive( false );
      yield return new WaitForSeconds( readTime );
    }

    SetPressed( false );
    animator.SetTrigger( Animator.StringToHash( "Bubble 1 OUT" ) );
    if ( JokerArrows != null ) JokerArrows.SetActive( false );
    
    // The last OUT trigger has no sequenceInterval pause after it; the coroutine goes straight to
    // waiting on layer 0's animation.
    yield return StartCoroutine( Coroutines.WaitForAnimation( animator, 0 ) );
  }
}
