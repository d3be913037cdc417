using UnityEngine;

/// <summary>
/// The pair of candies to swap, with their destinations and move directions.
/// </summary>
public struct SwapCandy {
	/// the first candy
	public Candy candy1;
	/// the destination of the first candy
	public Vector3 candy1Destination;
	/// the second candy
	public Candy candy2;
	/// the destination of the second candy
	public Vector3 candy2Destination;
	/// whether the swap needs to be reversed
	public bool needReverse;

    /// <summary>
    /// Initializes a new swap of two candies.
    /// </summary>
    /// <param name="candyFirst">the first candy.</param>
    /// <param name="candySecond">the second candy.</param>
	public SwapCandy(Candy candyFirst, Candy candySecond) {
		// A swap starts out reversible.
		needReverse = true;
		candy1 = candyFirst;
		candy2 = candySecond;
		// Each candy heads to the other's current position, taken before either one moves.
		candy1Destination = candySecond.transform.position;
		candy2Destination = candyFirst.transform.position;
		// the indexes are invalid while moving
		candy1.IndexX = -1;
		candy1.IndexY = -1;
		candy2.IndexX = -1;
		candy2.IndexY = -1;

		// set the move direction of both candies
		if (candyFirst.transform.position.x == candySecond.transform.position.x) {
			if (candyFirst.transform.position.y > candySecond.transform.position.y) {
				candy1.CandyMove = CANDYMOVE.MoveDown;
				candy2.CandyMove = CANDYMOVE.MoveUp;
			} else {
				candy1.CandyMove = CANDYMOVE.MoveUp;
				candy2.CandyMove = CANDYMOVE.MoveDown;
			}
		} else if (candyFirst.transform.position.x > candySecond.transform.position.x) {
			candy1.CandyMove = CANDYMOVE.MoveLeft;
			candy2.CandyMove = CANDYMOVE.MoveRight;
		} else {
			candy1.CandyMove = CANDYMOVE.MoveRight;
			candy2.CandyMove = CANDYMOVE.MoveLeft;
		}
	}
}

/// <summary>
/// candy controls for every candy appeared in the game.
/// </summary>
public class Candy : MonoBehaviour {
	/// index of x. -1 is the invalid value(need you set the value)
	public int IndexX;
	/// index of y. -1 is the invalid value(need you set the value)
	public int IndexY;
	/// sprite renderer for controls the visible of table replacement.
	public SpriteRenderer sr;
	/// is replacement of candy, all colors of candy replacement are same(grey)
	public bool IsReplacement;
	/// type of candy
	public CANDYTYPE CandyType;
	/// color of candy
	public MYCOLOR CandyColor;
	/// current position index of reserved pool
	public int ReplacementIndexX = -1;
	/// flicker speed. bigger means flicker fast
	public float flickerSpeed = 2.5f;
	/// flag of flicker
	public bool IsFlicker = false;
	/// candy move type
	public CANDYMOVE CandyMove = CANDYMOVE.Fixed;


    /// <summary>
    /// Starts the flicker.
    /// </summary>
	public void StartFlicker() {
		SetFlicker (true);
	}

    /// <summary>
    /// Stops the flicker.
    /// </summary>
    public void StopFlicker() {
		SetFlicker (false);
		// The candy is left fully opaque, but flickerSpeed may keep a negative sign, so the next
		// flicker can begin by brightening.
		SetAlpha (1);
	}

    /// <summary>
    /// Sets the flicker.
    /// </summary>
    /// <param name="b">whether the candy flickers.</param>
    public void SetFlicker(bool b) {
		IsFlicker = b;
		// The renderer is cached here so ProcessFlicker works even if Start has not run yet.
		sr = GetComponent<SpriteRenderer>();
	}

    /// <summary>
    /// Sets the alpha.
    /// </summary>
    /// <param name="a">The alpha component.</param>
	public void SetAlpha(float a) {
		if (sr == null) {
			return;
		}
		Color c = sr.color;
		c.a = a;
		sr.color = c;
	}

	// Use this for initialization
	void Start () {
		if (sr == null) {
			sr = GetComponent<SpriteRenderer>();
		}		
	}
	
    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update () {
        // if flicker, process fade in and out of the candy
        if (IsFlicker) {
            ProcessFlicker ();
        }
	}

    /// <summary>
    /// Processes the flicker.
    /// </summary>
	public void ProcessFlicker() {
		// The sign of flickerSpeed gives the direction, and flipping it at 0.3 and 1.0 makes the
		// candy pulse; at 2.5 one fade from 1.0 to 0.3 takes 0.28 s.
		float delta = Time.deltaTime * flickerSpeed;
		float alpha = sr.color.a;
		alpha -= delta; 
        if (alpha < 0.3f) {
            alpha = 0.3f;
            flickerSpeed *= -1;
        }
        if (alpha > 1.0f) {
            alpha = 1.0f;
            flickerSpeed *= -1;
        }
		SetAlpha (alpha);
	}
}
