/*
 * Enabling pushes the assigned card, if set, into this object's CardDisplay.
 */
using UnityEngine;

public class CardDisplayCard : MonoBehaviour
{
  public Card card;

  void OnEnable()
  {
    if ( card != null ) GetComponent<CardDisplay>().SetCard( card );
  }
}
