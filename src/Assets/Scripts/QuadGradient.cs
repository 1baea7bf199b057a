/*
 * Fades a four-vertex mesh's colors from beginning to end over duration seconds. It works on an
 * instance copy, which is destroyed on disable before the shared mesh is restored.
 */
using UnityEngine;

public class QuadGradient : MonoBehaviour {
	public Color[] beginning = new Color[4];
	public Color[] end = new Color[4];
	public float duration;
	private float elapsedTime;
	private MeshFilter meshFilter;
	private Mesh mesh;

	void OnDisable() {
		Destroy(meshFilter.mesh);
		meshFilter.mesh = mesh;
	}

	void OnEnable() {
		meshFilter = GetComponent<MeshFilter>();
		this.mesh = meshFilter.sharedMesh;
		elapsedTime = 0.0f;
		Mesh mesh = meshFilter.mesh;
		mesh.colors = beginning;
		meshFilter.mesh = mesh;
	}

	void Update() {
		elapsedTime += Time.deltaTime;
		Color[] gradient = new Color[4];
		if (elapsedTime >= duration) {
			gradient = end;
		} else {
			for (int i = 0; i < gradient.Length; ++i) {
				// Blends linearly; with duration 2 and 0.5 s elapsed, each color is 25% of the way
				// to end.
				gradient[i] = Color.Lerp(beginning[i], end[i], elapsedTime / duration);
			}
		}
		Mesh mesh = meshFilter.mesh;
		mesh.colors = gradient;
		meshFilter.mesh = mesh;
	}
}
