/*
 * Shows content[0] in bubble 0 for at least readTime, then waits for pressed before hiding it;
 * StartTutorial clears pressed beforehand.
 */
using System.Collections;
using UnityEngine;

public class SingleTutorialLeft : TutorialContent
{
  protected override IEnumerator Tutorial()
  {
    bubble0Text.text = content[0];
    animator.SetTrigger( Animator.StringToHash("Bubble 0 IN" ) );
    yield return new WaitForSeconds( readTime );
    yield return StartCoroutine( WaitForButton() );
    animator.SetTrigger( Animator.StringToHash( "Bubble 0 OUT" ) );
    yield return StartCoroutine( Coroutines.WaitForAnimation( animator, 0 ) );
  }
}
