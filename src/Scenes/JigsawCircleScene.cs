/*
 * Registers the "JigsawCircle" scene and its tile prefab; building the scene makes the camera and
 * the manager, and hands the manager its background and frame sprites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "JigsawCircle" scene: the manager with its background and frame, and the tile prefab.
/// </summary>
public static class JigsawCircleScene
{
	public static void Register()
	{
		SceneManager.RegisterScene("JigsawCircle", Build);
		Resources.RegisterPrefab("PrefabCirclePiece", () => {
			GameObject piece = SceneKit.MakeSprite("PrefabCirclePiece", null, 0, 0, "jigsawcircle_piece", typeof(JigsawCirclePiece), typeof(BoxCollider2D));
			// The collider gives each tile a 120 x 120 area that takes clicks.
			piece.GetComponent<BoxCollider2D>().size = new Vector2(120, 120);
			return piece;
		});
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		JigsawCircleGameManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(JigsawCircleGameManager)).GetComponent<JigsawCircleGameManager>();
		manager.BackgroundObject = SceneKit.MakeSprite("Background", null, 0, 0, "jigsawcircle_background1");
		manager.FrameObject = SceneKit.MakeSprite("Frame", null, 0, 0, "jigsawcircle_frame");
	}
}
