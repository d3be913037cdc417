using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Jigsaw1" scene: the picture's background, on which the manager lays the grey outlines and
/// scatters the colour pieces named by the level file.
/// </summary>
public static class Jigsaw1Scene
{
	public static void Register()
	{
		SceneManager.RegisterScene("Jigsaw1", Build);
		Resources.RegisterPrefab("PrefabGrayPiece", () => SceneKit.Make("PrefabGrayPiece", null, 0, 0, typeof(SpriteRenderer), typeof(Jigsaw1GrayPiece)));
		Resources.RegisterPrefab("PrefabColorPiece", () => {
			GameObject go = SceneKit.Make("PrefabColorPiece", null, 0, 0, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Jigsaw1ColorPiece));
			// Drawn above the grey outlines.
			go.GetComponent<SpriteRenderer>().sortingOrder = 1;
			return go;
		});
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		GameObject manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(Jigsaw1GameManager));
		manager.GetComponent<Jigsaw1GameManager>().backgroundObject = SceneKit.Make("Background", null, 0, 0, typeof(SpriteRenderer));
	}
}
