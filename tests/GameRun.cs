using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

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

	/// <summary>
	/// A save folder whose only player, the current one, has the record, with extra settings lines.
	/// </summary>
	public static string SaveWith(string player, string record, string settings = "")
	{
		string folder = NewSaveFolder();
		File.WriteAllText(Path.Combine(folder, "settings.txt"), "user = " + player + "\ncurrentUser = " + player + "\n" + settings);
		File.WriteAllText(Path.Combine(folder, "player_" + player + ".txt"), record);
		return folder;
	}

	/// <summary>
	/// A save folder whose only player is at the level id, to be played (progress 0), with extra settings lines.
	/// </summary>
	public static string SaveAt(int levelID, string name = "Ann", string settings = "")
	{
		return SaveWith(name, "currentLevelID = " + levelID + "\nmaxLevelID = " + levelID + "\ncurrentProgress = 0\n", settings);
	}

	public static string PlayerFile(string folder, string name = "Ann")
	{
		return File.ReadAllText(Path.Combine(folder, "player_" + name + ".txt"));
	}

	public static string Play(string commands, string saveFolder = null)
	{
		return Play(output => new StringReader(commands), saveFolder);
	}

	/// <summary>
	/// Plays the start with the commands, then with the script's, picked as the run goes: between two commands
	/// the script may read the output so far and the game's objects.
	/// </summary>
	public static string Live(string commands, string saveFolder, Func<Func<string>, IEnumerable<string>> script)
	{
		return Play(output => new ScriptReader(commands.Split('\n').Concat(script(() => output.ToString()))), saveFolder);
	}

	static string Play(Func<StringWriter, TextReader> input, string saveFolder)
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder ?? NewSaveFolder());
		StringWriter output = new StringWriter();
		Program.Register();
		ConsolePlayer.Run(input(output), output);
		return output.ToString();
	}

	class ScriptReader : TextReader
	{
		readonly IEnumerator<string> lines;
		public ScriptReader(IEnumerable<string> script) { lines = script.GetEnumerator(); }
		public override string ReadLine() { return lines.MoveNext() ? lines.Current : null; }
	}

	/// <summary>The output of the nth (from 0) run of the command, without its echo line.</summary>
	public static string Block(string output, string command, int nth = 0)
	{
		string[] blocks = ("\n" + output).Split("\n> ").Where(b => b.StartsWith(command + "\n")).ToArray();
		Assert.True(blocks.Length > nth, "no output for '" + command + "' in:\n" + output);
		return blocks[nth].Substring(command.Length + 1);
	}

	public static T Manager<T>() where T : Component
	{
		return GameObject.Find("GameManagerObject").GetComponent<T>();
	}
}
