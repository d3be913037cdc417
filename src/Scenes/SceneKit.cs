using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the Unity editor kept in scene and prefab files, which did not come with the
/// scripts. UI objects sit on a screen-space canvas, so their positions are screen pixels.
/// </summary>
public static class SceneKit
{
	/// <summary>
	/// Makes an object under the parent (or at the root) at the local position, with the components.
	/// </summary>
	public static GameObject Make(string name, Transform parent, float x, float y, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent);
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (System.Type type in components) {
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>
	/// Makes an object that draws the blank placeholder sprite named after its art.
	/// </summary>
	public static GameObject MakeSprite(string name, Transform parent, float x, float y, string art, params System.Type[] components)
	{
		GameObject go = Make(name, parent, x, y, components);
		SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = Resources.Load<Sprite>(art);
		return go;
	}

	/// <summary>
	/// Makes the scene's camera, tagged MainCamera.
	/// </summary>
	public static Camera MakeCamera()
	{
		GameObject go = Make("Main Camera", null, 0, 0, typeof(Camera));
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		return go.GetComponent<Camera>();
	}

	/// <summary>
	/// Makes a UI image showing the blank placeholder sprite named after its art.
	/// </summary>
	public static Image MakeImage(string name, Transform parent, float x, float y, string art, params System.Type[] components)
	{
		GameObject go = Make(name, parent, x, y, components);
		Image image = go.GetComponent<Image>() ?? go.AddComponent<Image>();
		image.sprite = Resources.Load<Sprite>(art);
		return image;
	}

	/// <summary>
	/// Makes a button that runs ButtonClick by its name and tints on hover.
	/// </summary>
	public static GameObject MakeButton(string name, Transform parent, float x, float y)
	{
		GameObject go = Make(name, parent, x, y, typeof(Image), typeof(Button), typeof(ButtonClick), typeof(ButtonHover));
		go.GetComponent<Image>().sprite = Resources.Load<Sprite>(name);
		return go;
	}

	/// <summary>
	/// Makes a text; with a key, MultilingualText fills it from the strings file.
	/// </summary>
	public static Text MakeText(string name, Transform parent, float x, float y, string key)
	{
		GameObject go = Make(name, parent, x, y, typeof(Text));
		if (key != null) {
			go.AddComponent<MultilingualText>().key = key;
		}
		return go.GetComponent<Text>();
	}
}
