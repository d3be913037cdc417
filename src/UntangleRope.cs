using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A rope between two untangle points; its position, length and rotation are recomputed every frame
/// from button1 and button2.
/// </summary>
public class UntangleRope : MonoBehaviour
{
    public GameObject button1;
    public GameObject button2;

    public SpriteRenderer sr;
    public int ID = -1;


    /// <summary>
    /// Starts green to match the sprite CreateRope expects, so ChangeRopeColor swaps sprites only
    /// on real changes.
    /// </summary>
    public ROPECOLOR ropecolor = ROPECOLOR.RopeGreen;

    // Use this for initialization
    void Start()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
