/*
 * Spins the transform by eulerAngles degrees per second in the chosen space.
 */
using UnityEngine;

public class RotateTransform : MonoBehaviour {
	public Vector3 eulerAngles;
	public Space relativeTo;

	void Update () {
		transform.Rotate(eulerAngles * Time.deltaTime, relativeTo);
	}
}
