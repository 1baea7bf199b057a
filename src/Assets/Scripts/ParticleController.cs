/*
 * Emits numberOfParticles from burstParticles each time this component is enabled.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
	public int numberOfParticles;
	public ParticleSystem burstParticles;

	void OnEnable()
	{
		burstParticles.Emit(numberOfParticles);
	}
}
