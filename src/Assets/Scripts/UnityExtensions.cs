using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension and helper methods for Unity and the game's types.
/// </summary>
public static class UnityExtensions {
	/// <summary>
	/// Starts the specified coroutine on the behaviour, if its game object is active.
	/// </summary>
	/// <param name="behaviour">The behaviour to run the coroutine.</param>
	/// <param name="coroutine">The coroutine.</param>
	public static Coroutine SafeCoroutine(MonoBehaviour behaviour, IEnumerator coroutine) {
		return behaviour.gameObject.activeInHierarchy ? behaviour.StartCoroutine(coroutine) : null;
	}

	/// <summary>
	/// Replaces the character at the given index.
	/// </summary>
	/// <param name="text">The original text.</param>
	/// <param name="index">The index of the character to replace.</param>
	/// <param name="character">The new character.</param>
	public static string Replace(string text, int index, char character) {
		char[] characters = text.ToCharArray();
		characters[index] = character;
		return new string(characters);
	}

	/// <summary>
	/// Gets a random element from the specified list.
	/// </summary>
	/// <param name="list">The list.</param>
	/// <typeparam name="T">The type of the list elements.</typeparam>
	public static T Random<T>(this List<T> list) {
		if (list != null && list.Count > 0) {
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
		return default(T);
	}

	/// <summary>
	/// Shuffles the specified list using the Fisher-Yates shuffle algorithm.
	/// </summary>
	/// <param name="list">The list.</param>
	/// <typeparam name="T">The type of the list elements.</typeparam>
	public static void Shuffle<T>(this List<T> list) {
		for (int i = 0; i < list.Count; ++i) {
			T temp = list[i];
			int index = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[index];
			list[index] = temp;
		}
	}

	/// <summary>
	/// Checks whether the card type has the specified flag.
	/// </summary>
	/// <param name="type">The card type.</param>
	/// <param name="flag">The flag.</param>
	public static bool Is(this eCardType type, eCardType flag) {
		return (type & flag) == flag;
	}
}
