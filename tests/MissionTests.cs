/*
 * Drives Level_1_3 through text commands (frames, click, answer, prefs) and checks missions,
 * tutorials and the level-complete screen against the saved settings and the live stats. Play
 * makes a new save folder, starts the game, sets whether tutorials run and hands over to
 * PlayAgain, which switches to the level and calls Dismiss to wait for loading and tap the
 * briefing away. RunUntil polls the shown screen's text, so most checks wait for a UI path to
 * appear instead of counting frames. Settings and RW_Stats are global objects, read directly
 * between commands.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// The test level Level_1_3 (example/Scenes/Level_1_3.json): missions during play, the
/// tutorials, and the level's end with the level-complete screen. Running right, the
/// player meets the jump tutorial, three enemies, the burtout tutorial, two walls, the boost
/// tutorial and the finale's two rocket crates, whose rockets bring the statue down.
/// </summary>
public class MissionTests
{
	/// <summary>
	/// UI paths as the screen text lists them; Banner ends in "Description: " so that appending a
	/// mission key matches the notification's line.
	/// </summary>
	const string Dialog = "UI Root/Camera/TutorialDialog(Clone)/";
	const string Banner = "UI Root/Camera/ChallengeNotification(Clone)/Widget/Description: ";
	const string Briefing = "UI Root/HUD/Game/Challenge UI(Clone)/";
	const string Done = "UI Root/LevelComplete/";
	/// <summary>
	/// Missions and Unlock sit under the level-complete root, so they are only on screen while it
	/// is.
	/// </summary>
	const string Missions = Done + "ChallengeWidget/Missions/";
	const string Unlock = Done + "CenterPanel/Unlock UI(Clone)/";
	const string Pause = "UI Root/HUD/Pause/";

	/// <summary>
	/// Read through AppStartup on every access, so it is whatever settings object the running game
	/// currently holds.
	/// </summary>
	static PersistentPlayerSettings Settings { get { return RW_AppStartup.AppStartup.Settings; } }

	/// <summary>
	/// Starts the game and Level_1_3 from the level description's Play (SwitchLevel), and taps the
	/// missions briefing away.
	/// </summary>
	static Commands Play(bool tutorials)
	{
		// A fresh save folder makes every test start with no mission progress, which the first
		// missions asserted below depend on.
		TestGame.NewSaveFolder();
		var game = TestGame.Start();
		// A few frames let startup run before its settings are changed.
		game.Execute("frames 5");
		Settings.TutorialsEnabled = tutorials;
		return PlayAgain(game);
	}

	static Commands PlayAgain(Commands game)
	{
		// Loads the level directly, without going through the menu screens.
		RW_AppStartup.AppStartup.SwitchLevel(RW_GameData.GameData.GetLevelInformation("Level_1_3"), RW_LevelMode.Normal, false);
		Dismiss(game);
		return game;
	}

	/// <summary>
	/// Waits for the level to load, taps the briefing away and returns the briefing's screen.
	/// </summary>
	static string Dismiss(Commands game)
	{
		// 80 frames is all the time the load gets; the assertion fails if the scene is not yet
		// Level_1_3.
		game.Execute("frames 80");
		Assert.Equal("Level_1_3", Application.loadedLevelName);
		// The screen is captured before the tap so callers can check what the briefing listed.
		string shown = game.Show();
		game.Execute("click " + Briefing + "Dismiss");
		return shown;
	}

	/// <summary>
	/// Runs frames until the screen shows text (at most 40 s of play), and returns the screen.
	/// </summary>
	static string RunUntil(Commands game, string text)
	{
		// 600 checks with 4 frames between them is 2400 frames, the 40 s of the summary at 60
		// frames a second.
		for (int i = 0; i < 600; i++)
		{
			string shown = game.Show();
			if (shown.Contains(text))
			{
				return shown;
			}
			game.Execute("frames 4");
		}
		// The last screen goes into the message so a failure shows where play stood.
		throw new Exception("never shown: " + text + "\n" + game.Show());
	}

	static float PlayerX { get { return RW_PlayerManager.Player.transform.position.x; } }

	[Fact]
	public void MissionsCountKillsThenWallsShowTheirBannersAndKeepProgress()
	{
		// Tutorials off, so no dialog stops play before the kills.
		var game = Play(false);
		RunUntil(game, Banner + "MISSION_KILL_3");
		// The kill banner comes with the third kill, so the level's count is exactly 3 at that
		// moment.
		Assert.Equal(3, RW_Stats.Stats.LevelStats.TotalEnemiesKilled);

		RunUntil(game, Unlock + "OK");
		// Completing the level saves the first group as advanced to 1, so the restart's briefing
		// offers the next mission, two walls.
		Assert.Contains("ChallengeGroup0 = 1", game.Execute("prefs"));
		game.Execute("click " + Done + "Restart");
		Assert.Contains(Briefing + "Slot1/Challenge UI Widget(Clone)/Description: MISSION_DESTROY_2", Dismiss(game));
		RunUntil(game, Banner + "MISSION_DESTROY_2");
		Assert.Equal(2, RW_Stats.Stats.LevelStats.TotalDestructions);
	}

	[Fact]
	public void AFinishedLevelsKillsStayCountedPerKindAndTowardAMissionAcrossLevelsAfterARestart()
	{
		TestGame.NewSaveFolder();
		var game = TestGame.Start();
		game.Execute("frames 5");
		Settings.TutorialsEnabled = false;
		// The first group's third mission: 5 kills over any number of levels.
		Settings.ChallengeStatus[0] = 2;
		PlayAgain(game);
		RunUntil(game, Unlock + "OK");
		// The level holds three enemies, so all of them are saved as 3 toward the 5.
		Assert.Contains("ChallengeProgress_0_2 = SavedNumEnemiesKilled:3", game.Execute("prefs"));

		// Started again, the stats dialog lists the kills by the enemies' kinds.
		game = TestGame.Start();
		game.Execute("frames 120");
		game.Execute("click UI Root/Button Bar/Stats");
		game.Execute("frames 1");
		string stats = game.Show();
		Assert.Contains("StatsDialog(Clone)/Stats/LifetimeKills_Luchador: 2", stats);
		Assert.Contains("StatsDialog(Clone)/Stats/LifetimeKills_RoboSloth: 1", stats);

		// The mission's count goes on from the saved 3 and completes at the level's second kill.
		RW_AppStartup.AppStartup.SwitchLevel(RW_GameData.GameData.GetLevelInformation("Level_1_3"), RW_LevelMode.Normal, false);
		Assert.Contains(Briefing + "Slot1/Challenge UI Widget(Clone)/Description: MISSION_KILL_5_TOTAL", Dismiss(game));
		RunUntil(game, Banner + "MISSION_KILL_5_TOTAL");
		// The banner shows at the level's second kill: 3 saved plus 2 here makes the 5.
		Assert.Equal(2, RW_Stats.Stats.LevelStats.TotalEnemiesKilled);
	}

	[Fact]
	public void TutorialVolumePausesUntilOkAndBurtoutAndBoostTutorialsComeAtTheirMoments()
	{
		var game = Play(true);
		// The boost control is not yet on screen at the jump tutorial.
		Assert.DoesNotContain("UI Root/HUD/Game/Boost/", RunUntil(game, Dialog + "Text: TUTORIAL_JUMP"));
		float x = PlayerX;
		// The first OK tap does not close the dialog: 30 frames later time is stopped and the
		// player has not moved; only the second tap closes it and lets the player run on.
		game.Execute("click " + Dialog + "Pause/OK");
		game.Execute("frames 30");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(x, PlayerX);
		Assert.Contains(Dialog + "Pause/OK", game.Show());
		game.Execute("click " + Dialog + "Pause/OK");
		game.Execute("frames 10");
		Assert.DoesNotContain(Dialog, game.Show());
		Assert.True(PlayerX > x);

		RunUntil(game, Dialog + "Text: TUTORIAL_BURTOUT");
		// The burtout tutorial appears once one burtout has been counted.
		Assert.Equal(1, RW_Stats.Stats.LevelStats.BurtOuts);
		game.Execute("frames 30");
		game.Execute("click " + Dialog + "Pause/OK");

		// The boost tutorial shows a pointer at the boost button and no OK; time stays stopped
		// until the boost itself is tapped, which closes the dialog and restores time scale 1.
		Assert.Contains("UI Root/HUD/Game/Boost/Pointer: [", RunUntil(game, Dialog + "Text: TUTORIAL_BOOST"));
		Assert.DoesNotContain(Dialog + "Pause/OK", game.Show());
		game.Execute("frames 30");
		Assert.Equal(0f, Time.timeScale);
		game.Execute("click UI Root/HUD/Game/Boost");
		game.Execute("frames 2");
		Assert.DoesNotContain(Dialog, game.Show());
		Assert.DoesNotContain("Boost/Pointer", game.Show());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LevelEndOpensLevelCompleteThatBanksOnceFillsStarsRunsMissionsAndRestarts()
	{
		var game = Play(false);
		int coins = Settings.AvailableCoins;
		// At most 2000 frames; the x bound keeps an idle state before x 100 from ending the loop.
		for (int i = 0; i < 1000 && !(RW_PlayerManager.Player.currentMovement is RW_Player_Movement_Idle && PlayerX > 100f); i++)
		{
			game.Execute("frames 2");
		}
		// The cast throws if the loop ended on its frame limit with the player in some other
		// movement.
		Assert.True(((RW_Player_Movement_Idle)RW_PlayerManager.Player.currentMovement).IsEndGame);
		Assert.InRange(PlayerX, 300f, 360f);
		Assert.Equal("Level_1_3", Application.loadedLevelName);
		// The 5 collected coins are banked as soon as the screen opens.
		Assert.Contains(Done + "Coins: Coins: 5", RunUntil(game, Done + "Coins"));
		// The artifact bonus is paid when the screen closes.
		Assert.Equal(coins + 5, Settings.AvailableCoins);
		// 105 is the 5 collected plus the artifact bonus, as the coin check after the restart
		// confirms.
		Assert.Contains(Done + "Coins: Coins: 105", RunUntil(game, Done + "Artifacts/Artifact1"));
		// Two stars fill and the third stays empty.
		Assert.Contains(Done + "Stars/Star2/Full", RunUntil(game, Done + "Stars/Partial"));
		Assert.DoesNotContain(Done + "Stars/Star3/Full", game.Show());
		Assert.Contains(Missions + "Rank/Points: 2 / 3", RunUntil(game, Missions + "Slot1/Challenge UI Widget(Clone)/Description: MISSION_UPGRADE"));
		Assert.Contains(Unlock + "Header: POWERUP_DESTROYER Unlocked", RunUntil(game, Unlock));
		Assert.DoesNotContain(Missions, game.Show());
		// The level's points are saved for the level and added to the session, and only the first
		// artifact is recorded.
		Assert.Equal(RW_Stats.Stats.LevelStats.Points, Settings.GetPointsForLevel("Level_1_3"));
		Assert.Equal(RW_Stats.Stats.LevelStats.Points, RW_Stats.Stats.SessionStats.Points);
		Assert.Equal(new[] { true, false, false }, Settings.GetArtifactsForLevel("Level_1_3"));

		game.Execute("click " + Unlock + "OK");
		game.Execute("click " + Done + "Restart");
		game.Execute("frames 80");
		Assert.Equal("Level_1_3", Application.loadedLevelName);
		// After closing and restarting, the 105 is banked once and the rank points stay at 2,
		// while the new run's points start at 0.
		Assert.Equal(coins + 105, Settings.AvailableCoins);
		Assert.Equal(2, Settings.RankPoints);
		Assert.Equal(0, RW_Stats.Stats.LevelStats.Points);
	}

	[Fact]
	public void LeavingForTheMainMenuStopsMissionCountingAndTheLevelCompleteMenuBanksNothingMore()
	{
		var game = Play(false);
		// Waits for the first kill so the run has mission progress when it is left.
		while (RW_Stats.Stats.LevelStats.TotalEnemiesKilled == 0)
		{
			game.Execute("frames 4");
		}
		game.Execute("click UI Root/HUD/Game/Pause");
		game.Execute("click " + Pause + "MainMenu");
		game.Execute("frames 5");
		Assert.Equal("MainUI", Application.loadedLevelName);
		// Coins are read after leaving, so the left run's coins are not part of the later sum.
		int coins = Settings.AvailableCoins;

		PlayAgain(game);
		// The kill mission completes on the new run's third kill, so the kill from the left run
		// was not kept.
		RunUntil(game, Banner + "MISSION_KILL_3");
		Assert.Equal(3, RW_Stats.Stats.LevelStats.TotalEnemiesKilled);
		RunUntil(game, Unlock + "OK");
		game.Execute("click " + Done + "Tweet");
		// The share button answers with an alert that has to be answered before the menu button.
		Assert.Contains("alert: ", RunUntil(game, "TwitterNotEnabled"));
		game.Execute("answer OK");
		game.Execute("click " + Done + "MainMenu");
		game.Execute("frames 5");
		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.Null(RW_AppStartup.AppStartup.CurrentLevel);
		// Leaving through the main menu button banks the 5 coins and the artifact bonus once.
		Assert.Equal(coins + 5 + RW_Artifact.CoinBonus, Settings.AvailableCoins);
		int world, level;
		Settings.GetHighestUnlockedLevel(out world, out level);
		Assert.Equal(1, world);
		Assert.Equal(0, level);
		// The level select shows Level 3 with two full stars and its artifact.
		string map = RunUntil(game, "LevelSelect_World1(Clone)/Level 3/");
		Assert.Contains("Level 3/Stars/2: [UIStarFullComplete]", map);
		Assert.Contains("Level 3/Artifacts/1: [", map);
	}

	[Fact]
	public void PastTheFirstLevelTheLevelOffersToTurnTutorialsOffAndYesDoesSo()
	{
		TestGame.NewSaveFolder();
		var game = TestGame.Start();
		game.Execute("frames 5");
		// Unlocking up to this point puts the player past the first level, which makes the level
		// ask about tutorials.
		Settings.UnlockLevelsUpToPoint(0, 1);
		PlayAgain(game);
		RunUntil(game, "alert: ");
		game.Execute("answer Yes");
		Assert.False(Settings.TutorialsEnabled);
		// Every 4 frames up to x 40, no tutorial dialog may be on screen.
		while (PlayerX < 40f)
		{
			game.Execute("frames 4");
			Assert.DoesNotContain(Dialog, game.Show());
		}
		Assert.Equal(1f, Time.timeScale);
	}
}
