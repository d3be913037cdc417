using UnityEngine;

/// <summary>
/// A single tile; Open fades alpha to 0 and back to 255 once, and the manager watches alpha to time
/// the sprite swap.
/// </summary>
public class PairItem : MonoBehaviour
{
    public SpriteRenderer sr;
    public bool isOpened;

    public int id = -1;
    public int index = -1;

    /// <summary>
    /// Alpha changes by byte units per second, so at 1500 a full fade-out takes about 0.17 seconds.
    /// </summary>
    float speed = 1500f;

    bool isOpening = false;

    void Start()
    {
        if (sr == null) { sr = GetComponent<SpriteRenderer>(); }
    }

    void Update()
    {
        if (isOpening)
        {
            ProcessOpening();
        }
    }

    public void Open()
    {
        isOpening = true;
        Color32 c = (Color32)sr.color;
        // Drops alpha by one frame's step at once so it is below 1 before the next check; a step
        // larger than the current alpha takes it to 0.
        c.a -= System.Convert.ToByte(Mathf.Clamp(Time.deltaTime * Mathf.Abs(speed), 0, c.a));
        sr.color = c;
    }

    public void ProcessOpening()
    {
        Color32 c = (Color32)sr.color;
        float d = c.a;
        if (speed > 0)
        {
            d -= Time.deltaTime * Mathf.Abs(speed);
            if (d <= 0)
            {
                d = 0;
                // Reversing the sign turns the fade-out into a fade-in on later frames.
                speed = speed * -1f;
            }
        }
        else if (speed < 0)
        {
            d += Time.deltaTime * Mathf.Abs(speed);
            if (d >= 255)
            {
                d = 255;
                // Restores a positive speed so the next Open fades out again.
                speed = speed * -1f;
                isOpening = false;
            }
        }
        c.a = System.Convert.ToByte(d);
        sr.color = c;
    }


}
