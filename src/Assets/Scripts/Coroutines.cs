using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension and helper methods for coroutines.
/// </summary>
public static class Coroutines {
	private static MonoBehaviour unstoppableInstance;
	private class UnstoppableWorker : MonoBehaviour { }

	/// <summary>
	/// Immediately completes the specified coroutine.
	/// </summary>
	/// <param name="coroutine">The coroutine.</param>
	public static void Complete(this IEnumerator coroutine) {
		while (coroutine.MoveNext());
	}

	/// <summary>
	/// Yields control back to the main thread after a certain period of time is reached. 
	/// </summary>
	/// <returns>The periods.</returns>
	/// <param name="coroutine">The coroutine.</param>
	/// <param name="period">The time period, in seconds.</param>
	public static IEnumerator InPeriods(this IEnumerator coroutine, float period = 0.001f) {
		// Nested IEnumerators are flattened onto a stack and stepped without yielding until period
		// seconds of real time pass. Each finished one is popped, resuming its parent.
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		stack.Push(coroutine);
		float time = Time.realtimeSinceStartup;
		while (stack.Count > 0) {
			while (stack.Peek().MoveNext()) {
				object current = stack.Peek().Current;
				// Engine wait objects are handed back to the caller, since only the engine can
				// complete them. The time budget restarts afterwards.
				if (current is YieldInstruction || current is WWW) {
					yield return current;
					time = Time.realtimeSinceStartup;
				} else if (current is IEnumerator) {
					stack.Push(current as IEnumerator);
				} else if (Time.realtimeSinceStartup - time >= period) {
					yield return null;
					time = Time.realtimeSinceStartup;
				}
			}
			stack.Pop();
		}
	}

	/// <summary>
	/// Turns a yield instruction into a coroutine.
	/// </summary>
	/// <param name="coroutine">The yield instruction.</param>
	public static IEnumerator ToIEnumerator(this YieldInstruction coroutine) {
		yield return coroutine;
	}

	/// <summary>
	/// Waits for the specified animation to finish playing.
	/// </summary>
	/// <param name="animator">The animator.</param>
	/// <param name="layer">The animator layer.</param>
	public static IEnumerator WaitForAnimation(Animator animator, int layer = 0) {
		// Waits two frames before reading state info, so a state change requested just before the
		// call is reflected.
		yield return null;
		yield return null;
		AnimatorStateInfo stateInfo = animator.IsInTransition(layer) ? animator.GetNextAnimatorStateInfo(layer) : animator.GetCurrentAnimatorStateInfo(layer);
		// Remaining time of the state: length 2 s at normalizedTime 0.25 waits 1.5 s.
		yield return new WaitForSeconds(stateInfo.length - (stateInfo.normalizedTime * stateInfo.length));
	}

	/// <summary>
	/// Waits for the current animation to finish playing.
	/// </summary>
	/// <param name="animator">The animator.</param>
	/// <param name="layer">The animator layer.</param>
	public static IEnumerator WaitForAnimator(Animator animator, int layer) {
		yield return null;
		yield return null;
		// normalizedTime passes 1 once a state has played through fully.
		while (animator.IsInTransition(layer) || animator.GetCurrentAnimatorStateInfo(layer).normalizedTime <= 1) {
			yield return null;
		}
	}

	/// <summary>
	/// Waits for any input.
	/// </summary>
	public static IEnumerator WaitForInput() {
		do {
			yield return null;
		} while (!Input.anyKeyDown);
	}

	/// <summary>
	/// Waits for the specified time in seconds.
	/// </summary>
	/// <param name="seconds">The amount of seconds to wait.</param>
	public static IEnumerator WaitForRealSeconds(float seconds) {
		// unscaledTime ignores Time.timeScale, so this still finishes while timeScale is 0.
		float time = Time.unscaledTime;
		while (Time.unscaledTime - time < seconds) {
			yield return null;
		}
	}

	/// <summary>
	/// Starts the specified coroutine without worrying about it being stopped.
	/// </summary>
	/// <param name="coroutine">The coroutine.</param>
	public static Coroutine Unstoppable(this IEnumerator coroutine) {
		// A single worker object survives scene loads, so coroutines run on it are not stopped
		// when the caller is disabled or destroyed. It is recreated if destroyed.
		if (unstoppableInstance == null) {
			unstoppableInstance = new GameObject("UnstoppableCoroutine: Worker").AddComponent<UnstoppableWorker>();
			UnityEngine.Object.DontDestroyOnLoad(unstoppableInstance.gameObject);
		}
		return unstoppableInstance.StartCoroutine(coroutine);
	}
}
