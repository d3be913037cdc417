using UnityEngine;

//Point,it can be matrix coordination,or pixel Point
[System.Serializable]
public struct Point
{
    public int x;
    public int y;

    public Point(int px,int py)
    {
        x = px;
        y = py;
    }
}
