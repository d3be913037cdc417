/*
 * Registers the "Pair" scene and its tile prefab, a sprite with a PairItem and a box collider.
 * Building the scene adds a camera, a background sprite and a PairGameManager, which is handed
 * that background object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Pair" scene: the manager with its background, and the tile prefab.
/// </summary>
public static class PairScene
{
	public static void Register()
	{
		SceneManager.RegisterScene("Pair", Build);
		Resources.RegisterPrefab("PrefabPairItem", () => {
			GameObject item = SceneKit.MakeSprite("PrefabPairItem", null, 0, 0, "Level1Cover", typeof(PairItem), typeof(BoxCollider2D));
			// The collider is 146 by 146 units, whatever the size of the placeholder sprite.
			item.GetComponent<BoxCollider2D>().size = new Vector2(146, 146);
			return item;
		});
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		GameObject background = SceneKit.MakeSprite("Background", null, 0, 0, "PairBackground1");
		SceneKit.Make("GameManagerObject", null, 0, 0, typeof(PairGameManager)).GetComponent<PairGameManager>().BackgroundObject = background;
	}
}
