/*
 * Data that pooled objects carry; callers cast mainBehaviour to the concrete script they need.
 */
using UnityEngine;

public class ExtendGameObject : MonoBehaviour {
	public GROUPNAME groupName;
	public bool isVisble = false;
	public bool isAlive = false;
	public OBJECTTYPE objectType;
	public MonoBehaviour mainBehaviour;
	public SpriteRenderer spriteRenderer;
}
