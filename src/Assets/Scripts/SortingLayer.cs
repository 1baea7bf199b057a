/*
 * On enable, puts the renderer in the named sorting layer and order, or logs a warning when there
 * is none.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour
{
	public string SortingLayerName;
	public int SortingOrder;
	
	void OnEnable()
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer) {
			renderer.sortingLayerName = SortingLayerName;
			renderer.sortingOrder = SortingOrder;
		} else {
			Debug.LogWarning(name + ": No renderer available for sorting layer", gameObject);
		}
	}
}
