/*
 * Registers the "Untangle" scene with two prefabs: a point, which is a sprite tagged
 * TagUntangleButton with a circle collider of radius 13, and a rope sprite that starts with the
 * green art. Building the scene adds a camera, a background and an UntangleGameManager that is
 * given both the green and the red rope sprites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Untangle" scene: the manager with its two rope sprites, and the point and rope prefabs.
/// </summary>
public static class UntangleScene
{
	public static void Register()
	{
		SceneManager.RegisterScene("Untangle", Build);
		Resources.RegisterPrefab("PrefabUntangleButton", () => {
			GameObject button = SceneKit.MakeSprite("PrefabUntangleButton", null, 0, 0, "untangle_button", typeof(UntangleButton), typeof(CircleCollider2D));
			button.tag = "TagUntangleButton";
			button.GetComponent<CircleCollider2D>().radius = 13;
			return button;
		});
		Resources.RegisterPrefab("PrefabUntangleRope", () =>
			SceneKit.MakeSprite("PrefabUntangleRope", null, 0, 0, "untangle_rope_green", typeof(UntangleRope)));
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		SceneKit.MakeSprite("Background", null, 0, 0, "untangle_background");
		UntangleGameManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(UntangleGameManager)).GetComponent<UntangleGameManager>();
		// This is the same "untangle_rope_green" art that the rope prefab starts with.
		manager.SpriteRopeGreen = Resources.Load<Sprite>("untangle_rope_green");
		manager.SpriteRopeRed = Resources.Load<Sprite>("untangle_rope_red");
	}
}
