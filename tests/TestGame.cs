using System;
using System.IO;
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
}
