/*
 * Verifies that a start in a fresh save folder opens MainUI with default prefs, and that a changed
 * coin count survives a second start.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsMainMenuWithDefaultsAndKeepsSavedValuesOverARestart()
	{
		TestGame.NewSaveFolder();
		var game = TestGame.Start();
		game.Execute("frames 10");
		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.Contains("AvailableCoins = 150", game.Execute("prefs"));
		Assert.Contains("SettingsVersion = 1.1", game.Execute("prefs"));

		// The second Start must report 90, not the default 150.
		RW_AppStartup.AppStartup.Settings.AvailableCoins = 90;
		game = TestGame.Start();
		game.Execute("frames 10");
		Assert.Contains("AvailableCoins = 90", game.Execute("prefs"));
	}
}
