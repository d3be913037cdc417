/*
 * Marks one clickable difference and links it to its paired copy.
 */
using UnityEngine;

public class DifferItem : MonoBehaviour {
    public int id = -1;
    public bool isFound = false;
    public GameObject mirrorObject = null;  
}
