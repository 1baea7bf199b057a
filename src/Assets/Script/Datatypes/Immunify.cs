/*
 * Shared enums for audio categories, card stats and types, fight text, music states, question
 * kinds, result screens and turn indicators.
 */
using System;

public enum eAudioTypes
{
	Buttons,
	Transitions,
	Attacks,
	Explosions,
}

public enum eCardStat
{
	None,
	Strength,
	GenerationTime,
	Speed,
	Resistance,
	SpecialPower,
	Joker,
}

/// <summary>
/// Values are single bits so types combine, e.g. BadBacteria | InvisibleToImmuneSystems gives 0x09.
/// </summary>
[Flags]
public enum eCardType
{
	BadBacteria					= 0X01,
	GoodBacteria				= 0X02,
	Joker						= 0X04,
	
	InvisibleToImmuneSystems	= 0X08,
}

public enum eFightText
{
	Draw,
	Fight,
	Ready,
}

public enum eMusicState
{
	Menu,
	Loading,
	Idle,
	Fighting,
	Battle,
	Win,
	Lose,
	Victory,
	Defeat,
}

public enum eQuestionType
{
	InGame,
	Easy,
	Hard,
	Opinion,
};

public enum eResultScreen
{
	BacteriaBot,
	Player1,
	Player2,
	You,
}

public enum eTurnIndicator
{
	None,
	AI,
	Player1,
	Player2,
}
