using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	/// <summary>
	/// Statics live per closed generic type, so each T has its own flag and instance.
	/// </summary>
	private static bool destroyed = false;

	private static T _instance;
 
	public static T Instance {
		get {
			if (destroyed) {
				return null;
			}
			// Unity's == treats a destroyed object as null, so a destroyed instance triggers a new
			// lookup.
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<T>();					
				if (_instance == null) {
					try {
						// Created only when no T exists in the loaded scenes, and kept across
						// scene loads.
						_instance = new GameObject("(Singleton) " + typeof(T)).AddComponent<T>();
						DontDestroyOnLoad(_instance.gameObject);
					} catch {
						_instance = null;
						Debug.LogError("Failed to create singleton instance of " + typeof(T));
					}
				} 
			}
			return _instance; 
		}
	}

	/// <summary>
	/// We need to mark the singleton as destroyed so we don't create a new copy of the singleton
	/// if the GameObject with the copy is accessed after being destroyed.
	/// </summary>
	protected virtual void OnDestroy() {
		// Never reset, so Instance returns null for the rest of the session, even if another T
		// exists.
		destroyed = true;
	}
}
