// Test helpers: a fresh save folder, the scene through Scene.Load(), and the start's own commands.
using System;
using System.IO;
using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>Points the save at a new empty folder and loads the scene: a new player.</summary>
	public static string NewGame()
	{
		string dir = Path.Combine(Path.GetTempPath(), "forge-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA", dir);
		Restart();
		return dir;
	}

	/// <summary>Loads the scene again on the same save folder: a returning player.</summary>
	public static void Restart()
	{
		// The game's pools and lists are static, as in the engine, and would hand out the last scene's objects.
		GameManager.genericPoolInctive.Clear();
		UnityServices.TestPays = false;
		Scene.Load();
	}

	/// <summary>Runs the start's commands (wait, tap, key, click, show) and returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string c in commands)
			sb.Append(Program.Run(c));
		return sb.ToString();
	}

	/// <summary>A new player taps through the warning screen and skips the intro: the Start screen of day 1.</summary>
	public static void NewGameToStart()
	{
		NewGame();
		Do("wait 1.5", "tap left", "wait 4", "tap left", "tap left", "wait 1", "click containerSkip", "wait 3");
	}
}
