/*
 * Holds a character and a highlight flag for a sprite object, and fetches its SpriteRenderer at
 * Start unless one was already assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WordChar : MonoBehaviour
{
    public char charText = '0';
    public SpriteRenderer sr = null;
    public bool isHighlight = false;

    // Use this for initialization
    void Start()
    {
        if (sr == null)
        {
            sr = gameObject.GetComponent<SpriteRenderer>();
        }
    }
}
