using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from the example host's commands, over a fresh saved-data folder.</summary>
static class TestGame
{
	public static void NewSaveFolder()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	public static Commands Start(string scene = Commands.StartScene)
	{
		return new Commands(scene);
	}

	/// <summary>The first active object of that name, in the order the screen lists them.</summary>
	public static GameObject Named(string name)
	{
		return Host.ActiveObjects().FirstOrDefault(o => o.name == name);
	}

	/// <summary>Runs commands that print nothing when they work (frames, click, key, answer).</summary>
	public static void Run(Commands game, params string[] lines)
	{
		foreach (string line in lines)
			Assert.Equal("", game.Execute(line));
	}

	/// <summary>The log lines written while the action runs.</summary>
	public static List<string> Capture(Action action)
	{
		var lines = new List<string>();
		Action<string> add = line => { lock (lines) lines.Add(line); };
		Host.Log += add;
		try
		{
			action();
		}
		finally
		{
			Host.Log -= add;
		}
		return lines;
	}
}
