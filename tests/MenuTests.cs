/*
 * Drives the main menu end to end through the text command interface of TestGame. Each test starts
 * a fresh save with Launch, seeds player state through Settings, and sends clicks, key presses and
 * frame waits with Run. It then checks the text tree that game.Show prints, the "prefs" dump, or
 * live objects found through Host. The frame counts matter: screens need about 80 frames to slide
 * in and stay blocked while they move, dialogs open after one frame, and some dialogs are refused
 * when opened too soon after another. Money checks start from the 150 coins a new save holds
 * (confirmed by the "AvailableCoins = 150" check in the buy-coins test).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Example;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The main menu ("MainUI"): screens and back stack, world select, level map, level
/// description and play, store, costumes, missions, options, rank
/// and device language, then the rules they rest on.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Path prefix of the World 1 level map, which is built at run time as a clone under the Level
	/// Select anchor.
	/// </summary>
	const string Map1 = "UI Root/Level Select/Anchor/LevelSelect_World1(Clone)/";
	const string Panels = "UI Root/Store Screen/Anchor/Panels/";
	/// <summary>
	/// Dialogs are cloned under the UI camera, so every dialog path starts with this prefix.
	/// </summary>
	const string Cam = "UI Root/Camera/";

	/// <summary>A fresh launch on a new save.</summary>
	static Commands Launch()
	{
		// The new save folder must come before Start so the game reads default settings rather
		// than the previous test's save.
		TestGame.NewSaveFolder();
		return TestGame.Start();
	}

	static PersistentPlayerSettings Settings
	{
		// Reads the settings of whichever app instance started last, so after a Launch or Start it
		// points at the new game.
		get { return RW_AppStartup.AppStartup.Settings; }
	}

	static void ToWorldSelect(Commands game)
	{
		// 120 frames let the splash screen finish, and 80 frames after Play let the World Select
		// slide end so its buttons take input.
		Run(game, "frames 120", "click UI Root/Splash Screen/Anchor/Play", "frames 80");
	}

	static void ToLevelMap(Commands game)
	{
		ToWorldSelect(game);
		Run(game, "click UI Root/World Select/Anchor/World 1", "frames 80");
	}

	/// <summary>
	/// Counts non-overlapping matches from the length the text loses when they are removed: "a/Bar:
	/// b/Bar:" with "/Bar:" loses 10 characters, and 10 / 5 = 2. part must not be empty.
	/// </summary>
	static int CountOf(string text, string part)
	{
		return (text.Length - text.Replace(part, "").Length) / part.Length;
	}


	[Fact]
	public void ScreensMoveForwardAndBackThroughTheBackStackAndTheBackKey()
	{
		var game = Launch();
		Run(game, "frames 120");
		string splash = game.Show();
		Assert.Contains("UI Root/Splash Screen/Anchor/Play: Play", splash);
		Assert.DoesNotContain("UI Root/Back Button", splash);

		// The screens slide through their anchors: the new one comes down from above the view, the
		// old one leaves below it, and input stays blocked until the slide ends.
		Run(game, "click UI Root/Splash Screen/Anchor/Play", "frames 30");
		// The Transform is kept so the same anchor can be checked again once the slide has
		// finished.
		Transform world = Host.Find("UI Root/World Select/Anchor").transform;
		// At frame 30 the World Select anchor is still partway down from above the view, not yet
		// at its resting y of 0.
		Assert.InRange(world.position.y, 0.1f, 1.9f);
		Assert.True(Host.Find("UI Root/Splash Screen/Anchor").transform.position.y < -0.1f);
		Assert.NotNull(Host.Find("UI Root/Input Blocker"));
		Assert.DoesNotContain("UI Root/Back Button", game.Show());
		// A tap while the screen slides in is ignored.
		Run(game, "click UI Root/World Select/Anchor/World 1", "frames 50");
		Assert.DoesNotContain("LevelSelect_World1", game.Show());
		Assert.Contains("UI Root/Back Button: Back", game.Show());
		// Eighty frames after Play the slide is over: the anchor sits at 0 within three decimal
		// places, and the old screen and the blocker are destroyed.
		Assert.Equal(0f, world.position.y, 3);
		Assert.Null(Host.Find("UI Root/Splash Screen"));
		Assert.Null(Host.Find("UI Root/Input Blocker"));

		// The same click that was ignored during the slide now opens the level map.
		Run(game, "click UI Root/World Select/Anchor/World 1", "frames 80");
		string map = game.Show();
		Assert.Contains(Map1 + "Level 1/Open: 1-1", map);
		Assert.DoesNotContain("World Select/Anchor", map);
		Assert.Contains("UI Root/Back Button: Back", map);

		// Escape and the Back Button both pop the screen stack, and after two pops the stack is
		// empty again at the splash screen.
		Run(game, "key Escape", "frames 80");
		Assert.Contains("UI Root/World Select/Anchor/World 1: WORLD_1", game.Show());
		Run(game, "click UI Root/Back Button", "frames 80");
		Assert.Contains("UI Root/Splash Screen/Anchor/Play: Play", game.Show());
		Assert.DoesNotContain("World Select/Anchor", game.Show());
		Assert.Empty(Host.Find("UI Root/Screen Manager").GetComponent<RW_UI_ScreenManager>().screenStack);
	}

	[Fact]
	public void World2IsRefusedWhenCoinsAreShortAndBoughtWithCoins()
	{
		var game = Launch();
		ToWorldSelect(game);
		Assert.Contains("World 2/Lock: [UILock]", game.Show());
		Run(game, "click UI Root/World Select/Anchor/World 2", "frames 1");
		Assert.Contains(Cam + "LevelLockedDialog(Clone)/Unlock/Cost: 4000$", game.Show());
		Run(game, "click " + Cam + "LevelLockedDialog(Clone)/Unlock", "frames 1");
		// 150 coins against a 4000 cost leaves 3850 short. Cancel leaves the world locked.
		Assert.Contains("alert: Not Enough Coins - You need 3850 more coins to unlock WORLD_2. [Buy Coins | Cancel]", game.Show());
		Run(game, "answer Cancel");

		// With 5000 coins the purchase goes through and leaves 5000 - 4000 = 1000.
		Settings.AvailableCoins = 5000;
		Run(game, "click UI Root/World Select/Anchor/World 2", "frames 1", "click " + Cam + "LevelLockedDialog(Clone)/Unlock", "frames 1");
		Assert.DoesNotContain("World 2/Lock", game.Show());
		Assert.Contains("UI Root/Player Info/Coins: 1000", game.Show());
		// Buying World 2 leaves World 1 progress unchanged.
		Assert.Contains("World1_HighestLevel = 0", game.Execute("prefs"));
		Run(game, "click UI Root/World Select/Anchor/World 2", "frames 80");
		Assert.Contains("LevelSelect_World2(Clone)/Level 1/Open: 2-1", game.Show());
	}

	[Fact]
	public void LevelMapShowsLocksStarsArtifactsAndBestModeAndALockedLevelIsBought()
	{
		var game = Launch();
		// The points, artifacts and mode credit are set before the map opens, because the map
		// draws them when it is built.
		Settings.UpdatePointsForLevel("Level_1_1", 1200);
		Settings.SetArtifactsForLevel("Level_1_1", new[] { true, false, true });
		Settings.GiveCreditForLevelMode("Level_1_1", RW_LevelMode.NoShield);
		Settings.AvailableCoins = 2000;
		ToLevelMap(game);
		string map = game.Show();
		Assert.Contains(Map1 + "Level 1/Stars/2: [UIStarFullComplete]", map);
		Assert.Contains(Map1 + "Level 1/Stars/3: [UIStarFill]", map);
		Assert.Contains(Map1 + "Level 1/Artifacts/3: [UIArtifact]", map);
		// An artifact not collected is never created, rather than created and hidden; the
		// Host.Find check below proves it.
		Assert.DoesNotContain(Map1 + "Level 1/Artifacts/2", map);
		Assert.Null(Host.Find(Map1 + "Level 1/Artifacts/2"));
		Assert.Contains(Map1 + "Level 1/No Shield: [UIModeNoShield]", map);
		Assert.Contains(Map1 + "Level 2/Locked: [UILevelLocked]", map);

		Run(game, "click " + Map1 + "Level 2", "frames 1");
		Assert.Contains(Cam + "LevelLockedDialog(Clone)/Description: LEVEL_1_2 is locked. Would you like to unlock it?", game.Show());
		// 2000 coins minus this 1500 gives the 500 checked after the purchase.
		Assert.Contains(Cam + "LevelLockedDialog(Clone)/Unlock/Cost: 1500$", game.Show());
		Run(game, "click " + Cam + "LevelLockedDialog(Clone)/Unlock", "frames 1");
		string after = game.Show();
		Assert.Contains(Map1 + "Level 2/Open: 1-2", after);
		// A bought level gets an empty Artifacts holder with no artifact children.
		Assert.NotNull(Host.Find(Map1 + "Level 2/Artifacts"));
		Assert.Null(Host.Find(Map1 + "Level 2/Artifacts/1"));
		// Buying the level opens its description dialog straight away.
		Assert.Contains(Cam + "LevelDescriptionDialog(Clone)/Name: LEVEL_1_2", after);
		Assert.Contains("UI Root/Player Info/Coins: 500", after);
	}

	[Fact]
	public void LevelDescriptionPicksModeAndBoostAndPlayLoadsThroughTheLoadingScreen()
	{
		var game = Launch();
		// Finishing 1-1 opens its extra modes, so No Powerups can be picked. The mode test further
		// down shows the locked case.
		Settings.OnLevelFinished(RW_GameData.GameData.GetLevelInformation("Level_1_1"));
		// Rank 0 makes High Jump pickable, while Dodo, left unset, shows a lock and no Pick
		// button.
		Settings.SetBoostRank(Boost.HigherJumping, 0);
		ToLevelMap(game);
		string dialog = Cam + "LevelDescriptionDialog(Clone)/";
		Run(game, "click " + Map1 + "Level 1", "frames 1", "click " + dialog + "No Powerups", "click " + dialog + "Boost");
		string shown = game.Show();
		Assert.Contains(dialog + "Mode Description: Who needs powerups or shields? Not this guy!", shown);
		Assert.Contains(dialog + "Boosts/Dodo/Lock: [UILock]", shown);
		Assert.DoesNotContain(dialog + "Boosts/Dodo/Pick", shown);

		Run(game, "click " + dialog + "Boosts/High Jump/Pick", "click " + dialog + "Play", "frames 1");
		// Play switches to the LoadingUI scene within one frame, and the chosen level, mode and
		// boost are already stored by then.
		Assert.Equal("LoadingUI", Application.loadedLevelName);
		Assert.Contains("UI Root/Loading/HintText: LOADING_HINT_", game.Show());
		Assert.Equal("Level_1_1", RW_AppStartup.AppStartup.CurrentLevel.InternalName);
		Assert.Equal(RW_LevelMode.NoPowerups, RW_AppStartup.AppStartup.CurrentLevelMode);
		Assert.Contains("BoostEquipped = 2", game.Execute("prefs"));
	}

	[Fact]
	public void StoreTabsSwitchAndBoostPowerupAndBurtoutUnlockAndUpgradeWithCoins()
	{
		var game = Launch();
		Settings.AvailableCoins = 1800;
		Settings.SetPowerupRank(PowerupType.PT_CurrencyMagnet, 0);
		// The Store screen opens on a tab other than Boosts, so the Boosts tab is clicked and then
		// checked for its on sprite.
		Run(game, "frames 120", "click UI Root/Button Bar/Store", "frames 80", "click UI Root/Store Screen/Anchor/Tabs/Boosts", "frames 1");
		Assert.Contains("Tabs/Boosts/On: [UITabOn]", game.Show());
		Assert.Contains(Panels + "Boosts/Mom Toss/Lock: [UILock]", game.Show());

		// Coin trace: 1800 - 750 unlock - 500 Mom Toss upgrade - 50 Currency Magnet upgrade = 500.
		Run(game, "click " + Panels + "Boosts/Mom Toss", "frames 1");
		Assert.Contains(Cam + "ItemLockedDialog(Clone)/Unlock/Cost: 750$", game.Show());
		Run(game, "click " + Cam + "ItemLockedDialog(Clone)/Unlock", "frames 1", "click " + Panels + "Boosts/Mom Toss", "frames 1");
		Assert.Contains(Cam + "UpgradeDialog(Clone)/Upgrade/Cost: 500$", game.Show());
		Run(game, "click " + Cam + "UpgradeDialog(Clone)/Upgrade", "click " + Cam + "UpgradeDialog(Clone)/Close", "frames 1");
		Assert.Contains(Panels + "Boosts/Mom Toss/Star 2: [UIStarFull]", game.Show());

		Run(game, "click UI Root/Store Screen/Anchor/Tabs/Powerups", "frames 1", "click " + Panels + "Powerups/Currency Magnet", "frames 1");
		Assert.Contains(Cam + "UpgradeDialog(Clone)/Upgrade/Cost: 50$", game.Show());
		// The first Burtout upgrade takes the coins from 500 to the 100 checked below, so it cost
		// 400. The second is refused because it needs 700 more than the 100 left, which is 800.
		Run(game, "click " + Cam + "UpgradeDialog(Clone)/Upgrade", "click " + Cam + "UpgradeDialog(Clone)/Close", "frames 1",
			"click " + Panels + "Powerups/Burtout", "frames 1", "click " + Cam + "UpgradeDialog(Clone)/Upgrade", "frames 1",
			"click " + Cam + "UpgradeDialog(Clone)/Upgrade", "frames 1");
		Assert.Contains("alert: Not Enough Coins - You need 700 more coins to upgrade BURTOUT.", game.Show());
		Run(game, "answer Cancel");

		string prefs = game.Execute("prefs");
		Assert.Contains("AvailableCoins = 100", prefs);
		// The unlock alone sets Mom Toss to rank 0, and the upgrade raises it to 1, which shows as
		// the second star.
		Assert.Contains("MomToss = 1", prefs);
		Assert.Contains("PT_CurrencyMagnet = 1", prefs);
		Assert.Contains("BurtoutRank = 1", prefs);
	}

	[Fact]
	public void ACostumeIsBoughtThenEquippedAndStaysSelected()
	{
		var game = Launch();
		Settings.AvailableCoins = 600;
		Run(game, "frames 120", "click UI Root/Button Bar/Store", "frames 80", "click UI Root/Store Screen/Anchor/Tabs/Costumes", "frames 1");
		Assert.Contains(Panels + "Costumes/Ninja/Cost: 500$", game.Show());
		Assert.Contains(Panels + "Costumes/Burt/Equipped: [UICheck]", game.Show());

		// Clicking a locked costume buys it at once when coins suffice, with no confirm dialog.
		// 600 - 500 leaves 100.
		Run(game, "click " + Panels + "Costumes/Ninja");
		Assert.Contains("alert: Success! - COSTUME_NINJA Costume was unlocked.", game.Show());
		// A second click on the now owned costume equips it, and only one costume carries the
		// Equipped check.
		Run(game, "answer OK", "click " + Panels + "Costumes/Ninja", "frames 1");
		string shown = game.Show();
		Assert.Contains(Panels + "Costumes/Ninja/Equipped: [UICheck]", shown);
		Assert.DoesNotContain(Panels + "Costumes/Burt/Equipped", shown);
		Assert.DoesNotContain(Panels + "Costumes/Ninja/Lock", shown);

		// Starting again without a new save folder proves the chosen costume and the coin total
		// were saved.
		game = TestGame.Start();
		Assert.Contains("SelectedPlayer = PlayerBurtNinja", game.Execute("prefs"));
		Assert.Contains("AvailableCoins = 100", game.Execute("prefs"));
	}

	[Fact]
	public void MissionsDialogListsTheThreeGroupsAndTheCompletedLabelCounts()
	{
		var game = Launch();
		// Marking the first challenge done shows as 1/4 in the first group's label, while the
		// other groups stay at 0.
		Settings.ChallengeStatus[0] = 1;
		Run(game, "frames 120");
		Assert.Contains("UI Root/Button Bar/Missions/Group 1: Completed 1/4 Missions", game.Show());
		Assert.Contains("UI Root/Button Bar/Missions/Group 2: Completed 0/4 Missions", game.Show());

		Run(game, "click UI Root/Button Bar/Missions", "frames 1");
		string list = game.Show();
		string grid = Cam + "Mission UI(Clone)/Grid/";
		Assert.Contains(grid + "Header_0/Title: MISSIONS_1", list);
		Assert.Contains(grid + "Header_2/Title: MISSIONS_3", list);
		Assert.Contains("/Description: MISSION_PACIFIST", list);
		// Exactly one mission line carries a Done check, the one marked above.
		Assert.Single(list.Split('\n'), l => l.EndsWith("/Done: [UICheck]"));
		Assert.Equal(2, CountOf(list, "/Progress/Bar:"));
		Run(game, "click " + Cam + "Mission UI(Clone)/Close", "frames 1");
		Assert.DoesNotContain("Mission UI", game.Show());
	}

	[Fact]
	public void OptionsOpenTheSupportPageTurnTutorialsBackOnAndShowTheCustomerId()
	{
		var game = Launch();
		Settings.TutorialsEnabled = false;
		Run(game, "frames 120", "click UI Root/Button Bar/Options", "frames 1");
		// The Customer ID shown is the device id that RW_Utility exposes.
		Assert.Contains(Cam + "OptionCreditsDialog(Clone)/Customer ID: " + RW_Utility.UniqueDeviceId, game.Show());

		// Capture gathers the log output of the click, which is where the support page request
		// shows up.
		List<string> log = Capture(() => Run(game, "click " + Cam + "OptionCreditsDialog(Clone)/Support"));
		Assert.Contains("Log: Application.OpenURL: http://support.example/", log);
		Run(game, "click " + Cam + "OptionCreditsDialog(Clone)/Tutorials");
		// The alert has an empty title, hence the two spaces after the colon.
		Assert.Contains("alert:  - Tutorials are now enabled! [OK]", game.Show());
		Run(game, "answer OK", "click " + Cam + "OptionCreditsDialog(Clone)/Close", "frames 1");
		Assert.Contains("TutorialsEnabled = 1", game.Execute("prefs"));
		Assert.DoesNotContain("OptionCreditsDialog", game.Show());
	}

	[Fact]
	public void RankNameIconAndPointsBarShow()
	{
		var game = Launch();
		// Rank 1 with 4 points fills the bar to 4 / 6, about 0.667.
		Settings.RankLevel = 1;
		Settings.RankPoints = 4;
		Run(game, "frames 120");
		string shown = game.Show();
		Assert.Contains("UI Root/Player Info/Rank Name: RANK_1", shown);
		Assert.Contains("UI Root/Player Info/Rank Icon: [rank_1]", shown);
		Assert.Contains("UI Root/Player Info/Rank Points/Name: RANK_1", shown);
		Assert.Contains("UI Root/Player Info/Rank Points/Points: 4 / 6", shown);
		Assert.Equal(4f / 6f, Host.Find("UI Root/Player Info/Rank Points/Bar").GetComponent<UIFilledSprite>().fillAmount, 3);
	}

	[Fact]
	public void DeviceLanguageReachesLocalizationAndScalesTheTitleAndEachPlatformsOwnObjectsShow()
	{
		// The device culture is saved so the finally block can restore it even if startup throws,
		// keeping later tests on the usual culture.
		CultureInfo device = CultureInfo.CurrentUICulture;
		Commands game;
		try
		{
			// The culture must be set before Launch because the language is picked at startup and
			// then saved to prefs.
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			game = Launch();
			Run(game, "frames 120");
		}
		finally
		{
			CultureInfo.CurrentUICulture = device;
		}
		Assert.Equal("German", Localization.instance.currentLanguage);
		Assert.Contains("Language = German", game.Execute("prefs"));
		// Under German the splash title is drawn at 0.8 scale in x and y.
		Assert.Equal(new Vector3(0.8f, 0.8f, 1f), Host.Find("UI Root/Splash Screen/Anchor/Title").transform.localScale);
		// On the default platform the Quit button shows and Game Center does not.
		Assert.Contains("UI Root/Splash Screen/Anchor/Quit: Quit", game.Show());
		Assert.DoesNotContain("Game Center", game.Show());

		// On iOS the iOS objects show instead of the Android ones.
		RuntimePlatform platform = Application.platform;
		// Application.platform is set before Launch for the same reason as the culture and is
		// restored in finally.
		Application.platform = RuntimePlatform.IPhonePlayer;
		try
		{
			game = Launch();
			Run(game, "frames 120");
		}
		finally
		{
			Application.platform = platform;
		}
		Assert.Contains("UI Root/Splash Screen/Anchor/Game Center: Game Center", game.Show());
		Assert.DoesNotContain("Anchor/Quit", game.Show());
	}

	// ---- Rules the jobs rest on ----------------------------------------------------------------

	[Fact]
	public void LevelUnlockCostGrowsWithEveryLevelSkippedAndDropsOnceEarlierLevelsAreOpen()
	{
		var game = Launch();
		Run(game, "frames 3");
		RW_GameData data = RW_GameData.GameData;
		// Costs are indexed by zero-based world and level: (0,1) is 1-2 and (1,0) is 2-1. On a new
		// save each further level ahead of the open ones costs more: 1500, 2800, 4000, 5000.
		Assert.Equal(new[] { 1500, 2800, 4000, 5000 },
			new[] { data.GetLevelUnlockCost(0, 1), data.GetLevelUnlockCost(0, 2), data.GetLevelUnlockCost(1, 0), data.GetLevelUnlockCost(1, 1) });
		// Once 1-1 is finished, each cost falls back one step: 1-3 now costs what 1-2 did, and 2-1
		// what 1-3 did.
		Settings.OnLevelFinished(data.GetLevelInformation("Level_1_1"));
		Assert.Equal(1500, data.GetLevelUnlockCost(0, 2));
		Assert.Equal(2800, data.GetLevelUnlockCost(1, 0));
	}

	[Fact]
	public void BuyCoinsOnTheCoinAlertOpensTheStoreOnItsCoinsTab()
	{
		var game = Launch();
		ToLevelMap(game);
		Run(game, "click " + Map1 + "Level 3", "frames 1");
		Assert.Contains("LevelLockedDialog(Clone)/Unlock/Cost: 2800$", game.Show());
		// Buy Coins closes the alert and moves to the Store on the Coins tab, and no coins are
		// spent.
		Run(game, "click " + Cam + "LevelLockedDialog(Clone)/Unlock", "frames 1", "answer Buy Coins", "frames 80");
		string store = game.Show();
		Assert.Contains("UI Root/Store Screen/Anchor/Tabs/Coins/On: [UITabOn]", store);
		Assert.Contains("UI Root/Store Screen/Anchor/Tabs/Boosts/Off: [UITabOff]", store);
		Assert.Contains("AvailableCoins = 150", game.Execute("prefs"));
		// Escape from the Store returns to the level map with Level 3 still locked.
		Run(game, "key Escape", "frames 80");
		Assert.Contains(Map1 + "Level 3/Locked: [UILevelLocked]", game.Show());
	}

	[Fact]
	public void ModesStayLockedUntilTheLevelIsPassed()
	{
		var game = Launch();
		ToLevelMap(game);
		string dialog = Cam + "LevelDescriptionDialog(Clone)/";
		// Without a finished run only Normal is open: a click on No Shield shows its lock and
		// keeps the Normal description.
		Run(game, "click " + Map1 + "Level 1", "frames 1", "click " + dialog + "No Shield");
		string shown = game.Show();
		Assert.Contains(dialog + "No Shield/Lock: [UILock]", shown);
		Assert.DoesNotContain(dialog + "Normal/Lock", shown);
		Assert.Contains(dialog + "Mode Description: Play the game on normal difficulty!", shown);
	}

	[Fact]
	public void StoreOffersNoBuyForALockedPowerupAndNoUpgradePastTheTopRank()
	{
		var game = Launch();
		Settings.AvailableCoins = 5000;
		Settings.SetBoostRank(Boost.GroundPound, 2);
		Run(game, "frames 120", "click UI Root/Button Bar/Store", "frames 80", "click UI Root/Store Screen/Anchor/Tabs/Powerups",
			"frames 1", "click " + Panels + "Powerups/Invulnerability", "frames 1");
		string locked = game.Show();
		Assert.Contains(Cam + "ItemLockedDialog(Clone)/Unlock Description: POWERUP_INVULNERABILITY_UNLOCK", locked);
		// A locked powerup shows only how to unlock it, with no Unlock button or cost.
		Assert.DoesNotContain("ItemLockedDialog(Clone)/Unlock/", locked);

		Run(game, "click " + Cam + "ItemLockedDialog(Clone)/Close", "click UI Root/Store Screen/Anchor/Tabs/Boosts",
			"frames 1", "click " + Panels + "Boosts/Ground Pound", "frames 1");
		string top = game.Show();
		Assert.Contains(Cam + "UpgradeDialog(Clone)/Next Rank: There are no more upgrades available at this time.", top);
		Assert.DoesNotContain("UpgradeDialog(Clone)/Upgrade", top);
		// With Ground Pound at rank 2 the dialog offers no Upgrade and its data stays at 2, and no
		// coins are taken.
		Assert.Equal(2, RW_UI_UpgradeDialog.ActiveDialog.Data.UpgradeSkill());
		Assert.Contains("UI Root/Player Info/Coins: 5000", game.Show());
	}

	[Fact]
	public void ACostumeShortOfCoinsStaysLockedAndAsksForCoins()
	{
		var game = Launch();
		Run(game, "frames 120", "click UI Root/Button Bar/Store", "frames 80", "click UI Root/Store Screen/Anchor/Tabs/Costumes",
			"click " + Panels + "Costumes/Ninja");
		// 150 coins against the 500 costume cost leaves 350 short. Cancel keeps the lock and the
		// default PlayerBurt.
		Assert.Contains("alert: Not Enough Coins - You need 350 more coins to unlock COSTUME_NINJA.", game.Show());
		Run(game, "answer Cancel", "frames 1");
		Assert.Contains(Panels + "Costumes/Ninja/Lock: [UILock]", game.Show());
		Assert.Contains("SelectedPlayer = PlayerBurt", game.Execute("prefs"));
	}

	[Fact]
	public void ASecondDialogWithinASecondOfTheFirstDoesNotOpen()
	{
		var game = Launch();
		// Options clicked 30 frames after Missions is refused, so only the Missions dialog is
		// open.
		Run(game, "frames 120", "click UI Root/Button Bar/Missions", "frames 30", "click UI Root/Button Bar/Options", "frames 1");
		Assert.DoesNotContain("OptionCreditsDialog", game.Show());
		// After closing Missions and waiting 40 more frames, Options opens.
		Run(game, "click " + Cam + "Mission UI(Clone)/Close", "frames 40", "click UI Root/Button Bar/Options", "frames 1");
		Assert.Contains(Cam + "OptionCreditsDialog(Clone)/Close: Close", game.Show());
	}
}
