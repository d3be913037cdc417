using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes and prefabs that the Unity editor kept in its own files, then
/// runs the console player, which loads "Main".
/// </summary>
public static class Program
{
	public static void Main()
	{
		Register();
		ConsolePlayer.Run(Console.In, Console.Out);
	}

	/// <summary>
	/// Registers every scene setup and prefab; each scene's class registers its own.
	/// </summary>
	public static void Register()
	{
		// scenes: one line each, e.g. MainScene.Register();
		MainScene.Register();
		MainLevelScene.Register();
		PairScene.Register();
		JigsawCircleScene.Register();
		UntangleScene.Register();
		WordScene.Register();
		DifferScene.Register();
		Jigsaw1Scene.Register();
		Jigsaw3Scene.Register();
		Match3Scene.Register();
	}
}
