/*
 * On Awake, makes every listed font's material use the given shader.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public Font[] fonts;
	public Shader shader;
	// Use this for initialization
	void Awake ()
	{
		for (int i = 0; i < fonts.Length; i++) {
			fonts [i].material.shader = shader;
		}
	}
}
