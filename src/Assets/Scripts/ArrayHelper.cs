using System;
using UnityEngine;

/// <summary>
/// Helper class for arrays.
/// </summary>
public static class ArrayHelper {
	/// <summary>
	/// Appends the specified element to the end of an array.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <param name="element">The element to append.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Append<T>(T[] array, T element) {
		// For value types this test is always false. A null element returns the original array
		// instance, not a copy, and a null array becomes empty.
		if (element == null) {
			return array ?? new T[0];
		}
		T[] newArray;
		if (array == null) {
			newArray = new T[1];
		} else {
			newArray = new T[array.Length + 1];
			array.CopyTo(newArray, 0);
		}
		newArray[newArray.Length - 1] = element;
		return newArray;
	}

	/// <summary>
	/// Appends the specified elements to the end of an array.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <param name="elements">The elements to append.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Append<T>(T[] array, T[] elements) {
		// Nothing to append returns the same instance, so callers cannot rely on getting a fresh
		// array.
		if (elements == null || elements.Length <= 0) {
			return array ?? new T[0];
		}
		T[] newArray;
		if (array == null) {
			newArray = new T[elements.Length];
			elements.CopyTo(newArray, 0);
		} else {
			newArray = new T[array.Length + elements.Length];
			array.CopyTo(newArray, 0);
			elements.CopyTo(newArray, array.Length);
		}
		return newArray;
	}

	/// <summary>
	/// Copies the specified array.
	/// </summary>
	/// <param name="array">The array to copy.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Copy<T>(T[] array) {
		if (array == null) {
			return new T[0];
		}
		T[] newArray = new T[array.Length];
		array.CopyTo(newArray, 0);
		return newArray;
	}	

	/// <summary>
	/// Prepends the specified element to the start of an array.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <param name="element">The element to prepend.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Prepend<T>(T[] array, T element) {
		if (element == null) {
			return array ?? new T[0];
		}
		T[] newArray;
		if (array == null) {
			newArray = new T[1];
		} else {
			newArray = new T[array.Length + 1];
			array.CopyTo(newArray, 1);
		}
		newArray[0] = element;
		return newArray;
	}

	/// <summary>
	/// Gets a random element from the specified array.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T Random<T>(this T[] array) {
		// The int overload of Random.Range excludes the maximum, so the index is always in range.
		// Null or empty gives default(T).
		if (array != null && array.Length > 0) {
			return array[UnityEngine.Random.Range(0, array.Length)];
		}
		return default(T);
	}

	/// <summary>
	/// Removes the element at the given index.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <param name="index">The index in the array of the element to remove.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Remove<T>(T[] array, int index) {
		T[] newArray;
		// Null or empty input is returned as is. Otherwise items before index keep their place and
		// later ones shift down: [a,b,c] with index 1 gives [a,c].
		if (array == null || array.Length <= 0) {
			newArray = array ?? new T[0];
		} else {
			newArray = new T[array.Length - 1];
			for (int i = 0; i < index; ++i) {
				newArray[i] = array[i];
			}
			for (int i = index; i < newArray.Length; ++i) {
				newArray[i] = array[i + 1];
			}
		}
		return newArray;
	}

	/// <summary>
	/// Shuffles the specified array using the Fisher-Yates shuffle algorithm.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Shuffle<T>(this T[] array) {
		if (array != null && array.Length > 1) {
			// Shuffles in place and returns the same array, so every holder of the reference sees
			// the new order. Range(i, Length) includes i, so an element may stay put.
			for (int i = 0; i < array.Length; ++i) {
				T temp = array[i];
				int index = UnityEngine.Random.Range(i, array.Length);
				array[i] = array[index];
				array[index] = temp;
			}
		}
		return array ?? new T[0];
	}

	/// <summary>
	/// Gets a section of the original array.
	/// </summary>
	/// <param name="array">The original array.</param>
	/// <param name="start">The index to start at.</param>
	/// <param name="length">The length of the elements to get.</param>
	/// <typeparam name="T">The type of the array elements.</typeparam>
	public static T[] Subarray<T>(T[] array, int start, int length = -1) {
		if (array == null || array.Length <= 0) {
			return array ?? new T[0];
		}
		// -1 means up to the end: length 5 with start 2 yields 3 elements.
		length = length == -1 ? array.Length - start : length;
		T[] newArray = new T[length];
		for (int i = 0; i < length; ++i) {
			newArray[i] = array[i + start];
		}
		return newArray;
	}
}
