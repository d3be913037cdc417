/*
 * Destroys itself when another tagged canvas exists; otherwise persists across scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
	void Awake() {
		GameObject[] objs = GameObject.FindGameObjectsWithTag("TagUICanvas");

		if (objs.Length > 1) {
			Destroy(this.gameObject);
		}

		DontDestroyOnLoad(this.gameObject);
	}
}
