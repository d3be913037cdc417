using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Word" scene: the manager with its plain and lit letter sprites, and the letter and word prefabs.
/// </summary>
public static class WordScene
{
	public static void Register()
	{
		SceneManager.RegisterScene("Word", Build);
		Resources.RegisterPrefab("PrefabChar", () => {
			// Smaller than the 48-unit cell, so that a straight drag only crosses the cells on its line.
			GameObject letter = SceneKit.MakeSprite("PrefabChar", null, 0, 0, "word_char", typeof(WordChar), typeof(BoxCollider2D));
			letter.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
			return letter;
		});
		Resources.RegisterPrefab("PrefabWord", () => SceneKit.MakeSprite("PrefabWord", null, 0, 0, "word_word", typeof(WordWord)));
	}

	static void Build()
	{
		SceneKit.MakeCamera();
		SceneKit.MakeSprite("Background", null, 0, 0, "word_background");
		WordGameManager manager = SceneKit.Make("GameManagerObject", null, 0, 0, typeof(WordGameManager)).GetComponent<WordGameManager>();
		for (char c = 'A'; c <= 'Z'; c++) {
			typeof(WordGameManager).GetField("spriteChar" + c).SetValue(manager, Resources.Load<Sprite>("word_char_" + c));
			typeof(WordGameManager).GetField("spriteCharHightlight" + c).SetValue(manager, Resources.Load<Sprite>("word_char_" + c + "_light"));
		}
	}
}
