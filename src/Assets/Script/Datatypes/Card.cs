using UnityEngine;

public class Card : ScriptableObject
{
	public eCardType	type;
	public int			strength;
	public int			generationTime; // Minutes, lower is better.
	public int			speed;
	public int			resistance;
	public int			specialPower;

	public int GetStat(eCardStat stat)
	{
		switch (stat)
		{
			case eCardStat.Strength:		return strength;
			case eCardStat.GenerationTime:	return generationTime;
			case eCardStat.Speed:			return speed;
			case eCardStat.Resistance:		return resistance;
			case eCardStat.SpecialPower:	return specialPower;
			default:						return 0;
		}
	}

	/// <summary>
	/// Compares this card against another card by a stat.
	/// Higher values win, except generation time where lower wins.
	/// A joker beats any card which is not a joker, unless that card is invisible to immune systems.
	/// </summary>
	/// <returns>Below 0 when this card wins, 0 when even, above 0 when the other card wins.</returns>
	public int Compare(Card other, eCardStat stat)
	{
		if (stat == eCardStat.Joker)
		{
			return JokerBeats(other, this) - JokerBeats(this, other);
		}

		int result = other.GetStat(stat).CompareTo(GetStat(stat));
		return stat == eCardStat.GenerationTime ? -result : result;
	}

	/// <summary>
	/// Used on the stat maximums: the stat in which a card comes closest to the best value.
	/// </summary>
	/// <returns>The stat, as an int.</returns>
	public int CardMax(Card card)
	{
		eCardStat	best	= eCardStat.Strength;
		float		closest = -1.0f;

		for (eCardStat stat = eCardStat.Strength; stat <= eCardStat.SpecialPower; stat++)
		{
			float ratio = stat == eCardStat.GenerationTime
				? GetStat(stat) / (float)card.GetStat(stat)
				: card.GetStat(stat) / (float)GetStat(stat);

			if (ratio > closest)
			{
				best	= stat;
				closest = ratio;
			}
		}

		return (int)best;
	}

	static int JokerBeats(Card joker, Card card)
	{
		bool beats = joker.type.Is(eCardType.Joker) && !card.type.Is(eCardType.Joker) && !card.type.Is(eCardType.InvisibleToImmuneSystems);
		return beats ? 1 : 0;
	}
}
