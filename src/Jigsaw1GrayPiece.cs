/*
 * Holds a piece's id and fill flag, and fetches its SpriteRenderer at start only when none was
 * assigned.
 */
using UnityEngine;

public class Jigsaw1GrayPiece : MonoBehaviour {
    public int id = -1;
    public SpriteRenderer sr;
    public bool isFilled = false;

    void Start() {
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
        }
    }
}
