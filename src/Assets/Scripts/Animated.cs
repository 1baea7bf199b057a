/*
 * Moves and rotates rigidbodies or transforms toward a target in one of two ways. StepTowards
 * eases each frame by a share of the remaining gap, and the AnimateTowards coroutines repeat it
 * until arrival. AnimateTo follows a smoothstep curve over a fixed duration. Rigidbody overloads
 * go through MovePosition and MoveRotation, while transform overloads set the values directly.
 */
using System.Collections;
using UnityEngine;

public static class Animated {
	public const float duration = 0.5f;
	/// <summary>
	/// Share of the remaining gap covered this frame: at 60 fps, 0.0167 / 0.1 ≈ 0.17. Beyond 0.1 s
	/// per frame it exceeds 1, which Lerp and Slerp clamp, so the object lands on the target.
	/// </summary>
	public static float Step { get { return Time.deltaTime / 0.1f; } }

	public static bool StepTowards(Rigidbody rigidbody, Vector3 position) {
		// Keeps returning false while farther than about 0.03 units (0.001 squared); once inside
		// that, it snaps to the target and returns true.
		if ((rigidbody.position - position).sqrMagnitude > 0.001f) {
			rigidbody.MovePosition(Vector3.Lerp(rigidbody.position, position, Step));
			return false;
		}
		
		rigidbody.MovePosition(position);
		return true;
	}

	public static bool StepTowards(Transform transform, Vector3 position) {
		if ((transform.position - position).sqrMagnitude > 0.001f) {
			transform.position = Vector3.Lerp(transform.position, position, Step);
			return false;
		}

		transform.position = position;
		return true;
	}

	public static bool StepTowards(Rigidbody rigidbody, Quaternion rotation) {
		// Same pattern for rotation, with a 0.1 degree tolerance.
		if (Quaternion.Angle(rigidbody.rotation, rotation) > 0.1f) {
			rigidbody.MoveRotation(Quaternion.Slerp(rigidbody.rotation, rotation, Step));
			return false;
		}

		rigidbody.MoveRotation(rotation);
		return true;
	}

	public static bool StepTowards(Transform transform, Quaternion rotation) {
		if (Quaternion.Angle(transform.rotation, rotation) > 0.1f) {
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Step);
			return false;
		}

		transform.rotation = rotation;
		return true;
	}

	public static IEnumerator AnimateTowards(Rigidbody rigidbody, Vector3 position) {
		// Takes one step per frame until StepTowards reports arrival.
		while (!StepTowards(rigidbody, position)) {
			yield return null;
		}
	}

	public static IEnumerator AnimateTowards(Transform transform, Vector3 position) {
		while (!StepTowards(transform, position)) {
			yield return null;
		}
	}

	public static IEnumerator AnimateTowards(Rigidbody rigidbody, Quaternion rotation) {
		while (!StepTowards(rigidbody, rotation)) {
			yield return null;
		}
	}

	public static IEnumerator AnimateTowards(Transform transform, Quaternion rotation) {
		while (!StepTowards(transform, rotation)) {
			yield return null;
		}
	}

	public static IEnumerator AnimateTo(Rigidbody rigidbody, Vector3 position, float duration = Animated.duration) {
		Vector3 from = rigidbody.position;
		float elapsedTime = 0.0f;

		// The yield comes before the move, so the first change shows one frame after starting.
		// SmoothStep clamps t past 1; with duration 0.5 and 0.25 s elapsed, t is 0.5, giving the
		// midpoint.
		while (elapsedTime < duration) {
			yield return null;
			elapsedTime += Time.deltaTime;
			rigidbody.MovePosition(Vector3.Lerp(from, position, Mathf.SmoothStep(0.0f, 1.0f, elapsedTime / duration)));
		}

		// Also covers a duration of zero or less, where the loop never runs.
		rigidbody.MovePosition(position);
	}

	public static IEnumerator AnimateTo(Transform transform, Vector3 position, float duration = Animated.duration) {
		Vector3 from = transform.position;
		float elapsedTime = 0.0f;

		while (elapsedTime < duration) {
			yield return null;
			elapsedTime += Time.deltaTime;
			transform.position = Vector3.Lerp(from, position, Mathf.SmoothStep(0.0f, 1.0f, elapsedTime / duration));
		}

		transform.position = position;
	}

	public static IEnumerator AnimateTo(Rigidbody rigidbody, Quaternion rotation, float duration = Animated.duration) {
		Quaternion from = rigidbody.rotation;
		float elapsedTime = 0.0f;

		while (elapsedTime < duration) {
			yield return null;
			elapsedTime += Time.deltaTime;
			rigidbody.MoveRotation(Quaternion.Slerp(from, rotation, Mathf.SmoothStep(0.0f, 1.0f, elapsedTime / duration)));
		}

		rigidbody.MoveRotation(rotation);
	}
	
	public static IEnumerator AnimateTo(Transform transform, Quaternion rotation, float duration = Animated.duration) {
		Quaternion from = transform.rotation;
		float elapsedTime = 0.0f;

		while (elapsedTime < duration) {
			yield return null;
			elapsedTime += Time.deltaTime;
			transform.rotation = Quaternion.Slerp(from, rotation, Mathf.SmoothStep(0.0f, 1.0f, elapsedTime / duration));
		}

		transform.rotation = rotation;
	}
}
