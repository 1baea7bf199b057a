/*
 * Plays the blood effect's Flash trigger each time this object is enabled.
 */
using UnityEngine;

public class ScreenEffect : MonoBehaviour
{
	public Animator bloodEffect;

	private static int parameterFlash = Animator.StringToHash("Flash");

	void OnEnable()
	{
		bloodEffect.SetTrigger(parameterFlash);
	}
}
