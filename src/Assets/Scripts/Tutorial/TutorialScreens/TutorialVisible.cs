/*
 * In tutorial mode, enabling sets this object's active flag to state.
 */
using UnityEngine;

public class TutorialVisible : MonoBehaviour
{
  public bool state;
  public GameManager gamemanager;

  void OnEnable()
  {
    if (gamemanager.Tutorial) gameObject.SetActive( state );
  }
}
