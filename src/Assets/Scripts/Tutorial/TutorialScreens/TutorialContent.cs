/*
 * Base class for scripted tutorial bubbles. StartTutorial clears pressed, activates the object and
 * runs the subclass's Tutorial through PlayTutorial, which hides the object when it finishes. A
 * null content array starts nothing and returns null.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public abstract class TutorialContent : MonoBehaviour
{
  public float sequenceInterval = 1f, readTime = 1f;
  public bool pressed;
  [Multiline()]
  public string[] content;
  public Animator animator;
  public Text bubble0Text, bubble1Text, bubble0Prompt, bubble1Prompt;

  public Coroutine StartTutorial()
  {
    if ( content == null ) return null;
    SetPressed( false );
    gameObject.SetActive( true );
    return StartCoroutine( PlayTutorial() );
  }

  public void StopTutorial()
  {
    // Stops Tutorial and any nested waits before hiding.
    StopAllCoroutines();
    gameObject.SetActive( false );
  }

  public void SetPressed( bool state )
  {
    pressed = state;
  }
  protected IEnumerator WaitForButton()
  {
    do
    {
      yield return null;
    } while ( !pressed );
  }

  IEnumerator PlayTutorial()
  {
    yield return StartCoroutine( Tutorial() );
    gameObject.SetActive( false );
  }
  protected abstract IEnumerator Tutorial();
}
