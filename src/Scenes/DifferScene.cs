using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Differ" scene: three spot-the-difference pictures, each with ten pairs of differences, the
/// left item of a pair on the left image and its mirror 523 units to the right; and the aim cursor.
/// </summary>
public static class DifferScene
{
	/// <summary>
	/// The left item of each pair, x and y, ten per picture.
	/// </summary>
	static readonly int[][] leftItems = {
		new int[] { -450, 260, -330, 120, -210, 300, -100, 180, -420, -40, -260, -120, -120, -20, -380, -260, -200, -300, -70, -220 },
		new int[] { -470, 100, -360, 280, -240, 160, -90, 290, -300, 20, -150, 60, -440, -180, -320, -300, -180, -170, -60, -320 },
		new int[] { -400, 320, -250, 240, -130, 120, -460, 150, -350, -30, -60, 0, -200, -110, -470, -300, -300, -220, -110, -280 },
	};

	public static void Register()
	{
		SceneManager.RegisterScene("Differ", Build);
		Resources.RegisterPrefab("PrefabChecked", () => SceneKit.MakeSprite("PrefabChecked", null, 0, 0, "differ_checked"));
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		DifferManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(DifferManager)).GetComponent<DifferManager>();
		GameObject[] backgrounds = new GameObject[3];
		for (int level = 1; level <= 3; level++) {
			GameObject background = SceneKit.MakeSprite("Level" + level + "Background", null, 0, 0, "differ_level" + level + "_background");
			for (int id = 1; id <= 10; id++) {
				float x = leftItems[level - 1][id * 2 - 2];
				float y = leftItems[level - 1][id * 2 - 1];
				DifferItem left = MakeItem("DifferItem" + id + "Left", background.transform, x, y, id);
				DifferItem right = MakeItem("DifferItem" + id + "Right", background.transform, x + 523, y, id);
				left.mirrorObject = right.gameObject;
				right.mirrorObject = left.gameObject;
			}
			backgrounds[level - 1] = background;
		}
		manager.level1Background = backgrounds[0];
		manager.level2Background = backgrounds[1];
		manager.level3Background = backgrounds[2];
		manager.aimCursor = SceneKit.MakeSprite("AimCursor", null, 0, 0, "differ_aim");
	}

	static DifferItem MakeItem(string name, Transform parent, float x, float y, int id)
	{
		GameObject go = SceneKit.Make(name, parent, x, y, typeof(DifferItem), typeof(BoxCollider2D));
		go.GetComponent<BoxCollider2D>().size = new Vector2(60, 60);
		DifferItem item = go.GetComponent<DifferItem>();
		item.id = id;
		return item;
	}
}
