/*
 * Writes a card's name and stats into text fields and colours one chosen stat. Text i always
 * stands for eCardStat.Strength plus i, so statTexts must follow the enum order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDisplay : MonoBehaviour
{
  public Color statColor = Color.white, markedColor = Color.white;

  [Header("References")]
  public Text nameText;
  public Text[] statTexts; // Strength, GenerationTime, Speed, Resistance, SpecialPower

  public void SetCard( Card card )
  {
    nameText.text = card == null ? string.Empty : card.name;
    for ( int i = 0; i < statTexts.Length; i++ )
    {
      var stat = eCardStat.Strength + i;
      // A null card or a joker blanks every stat line.
      statTexts[i].text = card == null || card.type.Is( eCardType.Joker ) ? string.Empty : stat + ": " + card.GetStat( stat );
    }
  }

  public void SetStat( eCardStat stat )
  {
    for ( int i = 0; i < statTexts.Length; i++ )
    {
      statTexts[i].color = eCardStat.Strength + i == stat ? markedColor : statColor;
    }
  }
}
