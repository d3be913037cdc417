using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Match3" scene: the manager with its checker and tile sprites builds the 14 x 8 board from
/// the checker and tile prefabs; the explosion effects come from the object pool.
/// </summary>
public static class Match3Scene
{
	static readonly string[] spriteKinds = { "Checker", "Rabbit", "Dog", "Snail", "Pegion", "Fish" };
	static readonly string[] spriteColors = { "White", "Blue", "Green", "Yellow", "Red" };

	public static void Register()
	{
		SceneManager.RegisterScene("Match3", Build);
		Resources.RegisterPrefab("PreFabMatch3Checker", () => SceneKit.Make("PreFabMatch3Checker", null, 0, 0, typeof(SpriteRenderer), typeof(Checker)));
		Resources.RegisterPrefab("PreFabCandy", () => {
			GameObject go = SceneKit.Make("PreFabCandy", null, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Candy), typeof(ExtendGameObject));
			go.tag = "TagCandy";
			go.GetComponent<SpriteRenderer>().sortingOrder = 1;
			go.GetComponent<BoxCollider2D>().size = new Vector2(GameManager.CheckerWidth, GameManager.CheckerWidth);
			return go;
		});
		foreach (string effect in new string[] { "PrefabEffectWhiteExplode", "PrefabEffectBlueExplode" }) {
			Resources.RegisterPrefab(effect, () => SceneKit.Make(effect, null, 0, 0, typeof(ParticleSystem), typeof(ExtendGameObject)));
		}
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		GameManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(GameManager)).GetComponent<GameManager>();
		// SpriteCheckerWhite .. SpriteFishRed: one blank placeholder each, e.g. "match3_rabbit_blue".
		foreach (string kind in spriteKinds) {
			foreach (string color in spriteColors) {
				typeof(GameManager).GetField("Sprite" + kind + color).SetValue(manager,
					Resources.Load<Sprite>("match3_" + kind.ToLower() + "_" + color.ToLower()));
			}
		}
	}
}
