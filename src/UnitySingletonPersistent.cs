/*
 * Instance returns the cached component, or finds an existing one, or creates a hidden object
 * carrying it. Awake keeps the first instance across scene loads and destroys any later duplicate.
 */
using UnityEngine;

public class UnitySingletonPersistent<T>: MonoBehaviour where T : Component {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(T)) as T;
				if (instance == null) {
					GameObject obj = new GameObject ();
					obj.hideFlags = HideFlags.HideAndDontSave;
					instance = obj.AddComponent (typeof(T)) as T;
				}
			}
			
			return instance;
		}
	}
	
	public virtual void Awake() {
		DontDestroyOnLoad (this.gameObject);

		if (instance == null) {
			instance = this as T;
		} 
		else {
			Destroy(this.gameObject);
		}
	}
}
