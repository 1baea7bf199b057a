using System;
using System.Collections.Generic;
using UnityEngine;

public class CardDatabase : Singleton<CardDatabase>
{
  #region Public Members
  public List<Card> Cards { get; private set; }
  /// <summary>The best value of each stat over all cards (jokers have no stats).</summary>
  public Card StatMaximums { get; private set; }
  #endregion

  #region Private Methods
  /// <summary>
  /// Reads the bundled cards: a header row, then one card a row.
  /// name, type flags (separated by '|'), strength, generation time, speed, resistance, special power
  /// </summary>
  void Load()
  {
    var rows = Resources.Load<TextAsset>("Cards").text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

    Cards = new List<Card>();
    for (int i = 1; i < rows.Length; i++)
    {
      var columns = rows[i].Trim().Split(',');
      var card = ScriptableObject.CreateInstance<Card>();
      card.name = columns[0];
      card.type = (eCardType)Enum.Parse(typeof(eCardType), columns[1].Replace('|', ','));
      card.strength = int.Parse(columns[2]);
      card.generationTime = int.Parse(columns[3]);
      card.speed = int.Parse(columns[4]);
      card.resistance = int.Parse(columns[5]);
      card.specialPower = int.Parse(columns[6]);
      Cards.Add(card);
    }

    StatMaximums = ScriptableObject.CreateInstance<Card>();
    StatMaximums.name = nameof(StatMaximums);
    StatMaximums.generationTime = int.MaxValue;
    foreach (var card in Cards.FindAll(card => !card.type.Is(eCardType.Joker)))
    {
      StatMaximums.strength = Mathf.Max(StatMaximums.strength, card.strength);
      StatMaximums.generationTime = Mathf.Min(StatMaximums.generationTime, card.generationTime);
      StatMaximums.speed = Mathf.Max(StatMaximums.speed, card.speed);
      StatMaximums.resistance = Mathf.Max(StatMaximums.resistance, card.resistance);
      StatMaximums.specialPower = Mathf.Max(StatMaximums.specialPower, card.specialPower);
    }
  }
  #endregion

  #region MonoBehaviour
  void Awake()
  {
    Load();
  }
  #endregion
}
