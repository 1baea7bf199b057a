/*
 * Shows content[0] in bubble 1 for readTime, then waits on Coroutines.WaitForInput instead of the
 * pressed flag, then hides it.
 */
using System.Collections;
using UnityEngine;

public class SingleTutorialRight : TutorialContent
{
  protected override IEnumerator Tutorial()
  {
    bubble1Text.text = content[0];
    animator.SetTrigger( Animator.StringToHash("Bubble 1 IN" ) );
    yield return new WaitForSeconds( readTime );
    yield return StartCoroutine( Coroutines.WaitForInput() );
    animator.SetTrigger( Animator.StringToHash( "Bubble 1 OUT" ) );
    yield return StartCoroutine( Coroutines.WaitForAnimation( animator, 0 ) );
  }
}
