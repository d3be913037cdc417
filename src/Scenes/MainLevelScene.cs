using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "MainLevel" scene: the camera, GameManagerObject with MainLevelManager, and the root "Levels"
/// holding the 30 hidden-object pictures Level1..Level30; each picture has one child per item of its
/// data file Resources/Level/level{n}.txt (cats are ids 36..38), named Level{n}_id{k}, placed at the
/// file's position, with a SpriteRenderer, HiddenItem and an 80 x 80 BoxCollider2D. Also the
/// PrefabMyFlyParticle prefab that flies for hints and finds.
/// </summary>
public static class MainLevelScene
{
	public static void Register()
	{
		SceneManager.RegisterScene("MainLevel", Build);
		Resources.RegisterPrefab("PrefabMyFlyParticle", BuildFlyParticle);
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		MainLevelManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(MainLevelManager)).GetComponent<MainLevelManager>();
		manager.levelsObject = SceneKit.Make("Levels", null, 0, 0);
		for (int n = 1; n <= 30; n++) {
			Transform level = SceneKit.Make("Level" + n, manager.levelsObject.transform, 0, 0, typeof(SpriteRenderer)).transform;
			// One line per item, as LevelManager reads them: "item = id:3, name:Teapot, x:-420, y:150".
			// (LevelManager itself is not touched here: a singleton made during a scene setup wakes
			// after its Instance is set and so destroys itself.)
			string text = Resources.Load<TextAsset>("Level/level" + n).text;
			foreach (Match item in Regex.Matches(text, @"id:(\d+),.*x:(-?[\d.]+),\s*y:(-?[\d.]+)")) {
				GameObject go = SceneKit.Make("Level" + n + "_id" + item.Groups[1].Value, level,
					float.Parse(item.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(item.Groups[3].Value, CultureInfo.InvariantCulture),
					typeof(SpriteRenderer), typeof(HiddenItem), typeof(BoxCollider2D));
				go.GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
				go.GetComponent<HiddenItem>().sr = go.GetComponent<SpriteRenderer>();
			}
		}
	}

	static GameObject BuildFlyParticle()
	{
		GameObject go = SceneKit.MakeSprite("PrefabMyFlyParticle", null, 0, 0, "fly_particle",
			typeof(ExtendGameObject), typeof(MyFlyParticle), typeof(ParticleSystem));
		go.GetComponent<MyFlyParticle>().particleSys = go.GetComponent<ParticleSystem>();
		return go;
	}
}
