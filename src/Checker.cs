using UnityEngine;

/// <summary>
/// Table checker. For a table, there are 8*8 checkers. They manage all logic of candies.
/// </summary>
public class Checker : MonoBehaviour {
    /// <summary>
    /// The index of x.
    /// </summary>
	public int IndexX;
    /// <summary>
    /// The index of y.
    /// </summary>
	public int IndexY;

    /// <summary>
    /// The candy on this checker.
    /// </summary>
	public Candy candy;

	/// <summary>
	/// sprite renderer
	/// </summary>
	public SpriteRenderer sr;

	/// <summary>
	/// state of checker
	/// </summary>
	public CHECKERSTATE CheckerState = CHECKERSTATE.Empty;

	/// <summary>
	/// color of checker
	/// </summary>
	public MYCOLOR CheckerColor = MYCOLOR.White;
}
