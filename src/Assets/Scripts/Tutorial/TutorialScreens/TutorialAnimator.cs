using System.Collections;
using UnityEngine;

public class TutorialAnimator : MonoBehaviour
{
  static int parameterContinue = Animator.StringToHash("Continue");

  public Coroutine WaitForTutorial()
  {
    var anim = GetComponent<Animator>();
    if ( anim )
    {
      gameObject.SetActive( true );
      return StartCoroutine( Tutorial( anim ) );
    }
    else
    {
      // Without an Animator the object is hidden and null is returned.
      gameObject.SetActive( false );
      return null;
    }
  }

  IEnumerator Tutorial( Animator animator )
  {
      do
      {
        // Wait until the animator is in the first position
        yield return StartCoroutine( Coroutines.WaitForAnimator( animator, 0 ) );

        // Wait for player input
        yield return StartCoroutine( Coroutines.WaitForInput() );

        // Animate to next page
        animator.SetTrigger( parameterContinue );

        // Wait until animation is starting
        yield return null;
      }
      while( animator.IsInTransition( 0 ) ); // If transitioning, repeat

      // Hide GameObject, done.
      gameObject.SetActive( false );
  }
}
