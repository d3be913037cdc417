/*
 * Holds a piece's renderer, fetched in Start if unassigned, and its quarter-turn counter, where 0
 * means solved.
 */
using UnityEngine;

public class JigsawCirclePiece : MonoBehaviour
{
    public SpriteRenderer sr;
    public int angle = 0;

    // Use this for initialization
    void Start()
    {
        if (this.sr == null)
        {
            this.sr = GetComponent<SpriteRenderer>();
        }
    }
}
