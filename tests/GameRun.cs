using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game from its start with console player commands, each run with its own save folder.
/// </summary>
public static class GameRun
{
	public static string NewSaveFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	public static string Play(string commands, string saveFolder = null)
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder ?? NewSaveFolder());
		StringWriter output = new StringWriter();
		Program.Register();
		ConsolePlayer.Run(new StringReader(commands), output);
		return output.ToString();
	}
}
