/*
 * Unity component holding a word's text and deleted flag, taking its sprite renderer from its own
 * object at start when none is set.
 */
using UnityEngine;

public class WordWord : MonoBehaviour {

	public SpriteRenderer sr;
	public bool isDeleted = false;
	public string wordText = "";

	// Use this for initialization
	void Start () {
		if (sr == null) {
			sr = this.GetComponent<SpriteRenderer>();
		}
	}
}
