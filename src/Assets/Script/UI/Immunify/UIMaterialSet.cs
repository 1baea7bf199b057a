/*
 * Provides an editor context-menu action that swaps materials on every Graphic beneath this
 * object, inactive ones included, then logs how many were found, already set, and swapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMaterialSet : MonoBehaviour
{
	public Material from;
	public Material to;

	[ContextMenu("Apply Materials")]
	void ContextMenu()
	{
		Graphic[] list = GetComponentsInChildren<Graphic>(true);
		int total = list.Length;

		int unset = 0;
		int set	  = 0;

		foreach (var n in list)
		{
			// A null from or to field stands for each graphic's own default material.
			var fromMat = from == null ? n.defaultMaterial : from;
			var toMat	= to == null ? n.defaultMaterial : to;
			var current = n.material;

			// Both checks use the material before any swap in this pass.
			if (current == toMat)
			{
				set++;
			}

			if (current == fromMat)
			{
				unset++;
				n.material = to;
			}
		}

		Debug.Log(string.Format("Total: {0}", total));
		Debug.Log(string.Format("Unset: {0}", unset));
		Debug.Log(string.Format("Set: {0}", set));
	}
}
