/*
 * Marks one board square as a target slot and records whether a placed cell covers it.
 */
using UnityEngine;

public class Jigsaw3Checker : MonoBehaviour {
    public SpriteRenderer sr;
    public bool isSlot = false;
    public bool isFilled = false;

    void Start() {
        sr = GetComponent<SpriteRenderer>();
    }

    void Update() {

    }
}
