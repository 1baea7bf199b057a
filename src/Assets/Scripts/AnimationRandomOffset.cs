/*
 * On Start, starts the Animator at a random point by setting a float parameter to a value between
 * 0 and animLength.
 */
using UnityEngine;

public class AnimationRandomOffset : MonoBehaviour {
	public float animLength = 1;
	public string parameterName = "IdleOffset";

	void Start () {
		OffsetAnimation(animLength);
	}
	
	void OffsetAnimation(float animLength) {
		GetComponent<Animator>().SetFloat(parameterName, Random.Range(0, animLength));
	}
}
