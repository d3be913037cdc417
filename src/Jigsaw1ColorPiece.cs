/*
 * Holds a piece's id, which starts at -1, and caches its SpriteRenderer when one isn't assigned.
 */
using UnityEngine;

public class Jigsaw1ColorPiece: MonoBehaviour
{
	public SpriteRenderer sr;	
	public int id = -1;
	
	void Start()
	{
		if(sr == null)
		{
			sr = gameObject.GetComponent<SpriteRenderer>();
		}
		
	}
}
