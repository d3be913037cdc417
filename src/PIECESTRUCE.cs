/// <summary>
/// Plain value type pairing an integer id with a float x and y position.
/// </summary>
public struct PIECESTRUCE
{
  public int id;
  public float x;
  public float y;
}
