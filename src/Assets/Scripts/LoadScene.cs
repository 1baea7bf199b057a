/*
 * After delay seconds, loads sceneName in place of the open scenes, asynchronously if requested.
 * Disabling stops the wait, so enabling again restarts the full delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {
	[HideInInspector] public string sceneName;
	public bool asynchronous = false;
	public float delay = 0;

	protected virtual IEnumerator Load() {
		yield return new WaitForSeconds(delay);
		if (asynchronous) {
			SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
		} else {
			SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
		}
	}

	protected virtual void OnDisable() {
		StopAllCoroutines();
	}

	protected virtual void OnEnable() {
		StartCoroutine(Load());
	}
}
