/*
 * Static helpers that zero or drop a vector's z component.
 */
using UnityEngine;

public class VectorTool {
	public static Vector3 ZeroZAxis(Vector3 _vector3) {
		return new Vector3(_vector3.x, _vector3.y, 0f);
	}

	public static Vector2 ToVector2(Vector3 _vector3) {
		return new Vector2(_vector3.x, _vector3.y);
	}
}
