using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Marks a draggable point in the untangle mini game; ID is its index in ButtonArray, with -1
/// meaning unassigned.
/// </summary>
public class UntangleButton : MonoBehaviour
{
    public int ID = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
