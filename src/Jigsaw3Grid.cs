/*
 * Records the board column and row a block cell occupies, or -1 while it is unplaced.
 */
using UnityEngine;

public class Jigsaw3Grid : MonoBehaviour {
    public int indexX = -1;
    public int indexY = -1;
    public SpriteRenderer sr;

    void Start() {
        if (sr == null) {
            sr = GetComponent<SpriteRenderer>();
        }
    }
}
