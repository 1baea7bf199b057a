/*
 * Copies color onto the TextMesh every frame, including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextMesh))]
public class TextMeshColor : MonoBehaviour {
	public Color color = Color.white;
	[Header("References")]
	public TextMesh textMesh;

	void LateUpdate() {
		textMesh.color = color;
	}
}
