/*
 * Records a block's quarter-turn state, which RotateJigsaw3Block cycles from 1 to 4.
 */
using UnityEngine;

public class Jigsaw3Block : MonoBehaviour {
    // Types: 1, 2, 3, 4
    public int rotateType = 1;
}
