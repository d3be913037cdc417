using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Jigsaw3" scene: the manager builds the 8 x 8 grid of checkers and the blocks named by the
/// level file. Each block prefab is a Jigsaw3Block root with one child per cell, 68 units apart, the
/// first cell at the root's position so that rotating the root turns the block about its first cell.
/// </summary>
public static class Jigsaw3Scene
{
	/// <summary>
	/// The block prefabs and their cells (x, y in cells from the first cell).
	/// </summary>
	static readonly string[] blockNames = { "Horizon1", "Horizon2", "Corner", "L1", "L2", "Z1", "Z2", "Retangle", "Cross" };
	static readonly int[][] blockCells = {
		new int[] { 0, 0, 1, 0 },
		new int[] { 0, 0, 1, 0, 2, 0 },
		new int[] { 0, 0, 1, 0, 0, 1 },
		new int[] { 0, 0, 0, 1, 0, 2, 1, 0 },
		new int[] { 0, 0, 0, 1, 0, 2, -1, 0 },
		new int[] { 0, 0, 1, 0, 1, 1, 2, 1 },
		new int[] { 0, 0, 1, 0, 0, 1, -1, 1 },
		new int[] { 0, 0, 1, 0, 2, 0, 0, 1, 1, 1, 2, 1 },
		new int[] { 0, 0, 0, 1, 0, -1, 1, 0, -1, 0 },
	};

	public static void Register()
	{
		SceneManager.RegisterScene("Jigsaw3", Build);
		Resources.RegisterPrefab("PrefabChecker", () => SceneKit.Make("PrefabChecker", null, 0, 0, typeof(SpriteRenderer), typeof(Jigsaw3Checker)));
		for (int b = 0; b < blockNames.Length; b++) {
			int[] cells = blockCells[b];
			string name = "PrefabBlock" + blockNames[b];
			Resources.RegisterPrefab(name, () => {
				GameObject block = SceneKit.Make(name, null, 0, 0, typeof(Jigsaw3Block));
				for (int i = 0; i < cells.Length / 2; i++) {
					GameObject cell = SceneKit.MakeSprite("Cell" + i, block.transform, cells[i * 2] * 68, cells[i * 2 + 1] * 68, "jigsaw3_block", typeof(BoxCollider2D), typeof(Jigsaw3Grid));
					cell.GetComponent<BoxCollider2D>().size = new Vector2(68, 68);
				}
				return block;
			});
		}
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		Jigsaw3GameManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(Jigsaw3GameManager)).GetComponent<Jigsaw3GameManager>();
		manager.SpriteCheckerDefault = Resources.Load<Sprite>("jigsaw3_checker_default");
		manager.SpriteCheckerSlot = Resources.Load<Sprite>("jigsaw3_checker_slot");
	}
}
