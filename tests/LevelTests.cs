using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing the test level Level_1_1 (example/Scenes/Level_1_1.json) with the HUD: the player spawns
/// at x 0 and runs right at 20 units a second; the level's objects sit at fixed x positions (see the
/// scene), so a test runs to a place and then presses, clicks or looks.
/// </summary>
public class LevelTests
{
	const string Game = "UI Root/HUD/Game/";
	const string Briefing = Game + "Challenge UI(Clone)/";
	const string Death = "UI Root/HUD/Death/";

	static RW_Player Player { get { return RW_PlayerManager.Player; } }
	static PerLevelStats Level { get { return RW_Stats.Stats.LevelStats; } }

	/// <summary>The start scene, then the level as the menu's Play starts it.</summary>
	static Commands StartLevel(bool newSave = true)
	{
		if (newSave)
		{
			TestGame.NewSaveFolder();
		}
		Commands game = TestGame.Start();
		game.Execute("frames 10");
		RW_AppStartup.AppStartup.SwitchLevel(RW_GameData.GameData.GetLevelInformation("Level_1_1"), RW_LevelMode.Normal, false);
		game.Execute("frames 75");
		Assert.Equal("Level_1_1", Application.loadedLevelName);
		return game;
	}

	static Commands StartRun()
	{
		Commands game = StartLevel();
		game.Execute("click " + Briefing + "Dismiss");
		return game;
	}

	/// <summary>Runs frames until the condition holds (at most 40 seconds of play).</summary>
	static void RunUntil(Commands game, Func<bool> done)
	{
		for (int i = 0; i < 2400 && !done(); i++)
		{
			game.Execute("frames 1");
		}
		Assert.True(done(), "not reached; player at " + Player.transform.position);
	}

	static void RunTo(Commands game, float x)
	{
		RunUntil(game, () => Player.transform.position.x >= x);
	}

	static void Jump(Commands game, int heldFrames = 20, string at = "")
	{
		game.Execute("press " + at);
		game.Execute("frames " + heldFrames);
		game.Execute("release");
	}

	static GameObject Find(string path)
	{
		return Host.Find(path);
	}

	/// <summary>Jumps the fire, the spike trap, the trap door and the pit, to the level's far side (x 600).</summary>
	static void CrossTheHazards(Commands game)
	{
		foreach (float x in new[] { 352f, 428f, 497f, 553f })
		{
			RunTo(game, x);
			Jump(game);
		}
		RunTo(game, 600);
	}

	/// <summary>Active one-shot sounds (AudioSource.PlayClipAtPoint) playing a clip whose name starts so.</summary>
	static int OneShots(string clipPrefix)
	{
		return Host.ActiveObjects().Count(o => o.name == "One shot audio" && o.GetComponent<AudioSource>().clip.name.StartsWith(clipPrefix));
	}

	static bool DeathScreenUp()
	{
		return Find("UI Root/HUD/Death") != null;
	}

	[Fact]
	public void LevelStartLoadsHudSpawnsPlayerAndTheBriefingStartsTheRun()
	{
		Commands game = StartLevel();
		string shown = game.Show();
		Assert.Contains(Game + "Coins: 0$", shown);
		Assert.Contains(Briefing + "Slot1/Challenge UI Widget(Clone)/Description: " + Localization.Localize("MISSION_KILL_3"), shown);
		Assert.Contains(Briefing + "Dismiss/Label: Go!", shown);
		Assert.Equal("PlayerBurt(Clone)", Player.name);
		Assert.IsType<RW_Player_Movement_Idle>(Player.currentMovement);

		game.Execute("frames 60");
		Assert.Equal(0f, Player.transform.position.x);

		game.Execute("click " + Briefing + "Dismiss");
		game.Execute("frames 30");
		Assert.IsType<RW_Player_Movement>(Player.currentMovement);
		Assert.True(Player.transform.position.x > 8f);
		Assert.DoesNotContain("Challenge UI", game.Show());
	}

	[Fact]
	public void RunJumpUpThroughAOneWayPlatformDoubleJumpAndTheCameraFollows()
	{
		Commands game = StartRun();
		// A press on the Pause, Sound or Boost button (pixels from the bottom left of 1280x720) lies in a
		// touch exclusion zone, a share of the screen's width and height, and starts no jump; one outside
		// the zones, below the Sound button, does.
		foreach (string button in new[] { "1240 680", "40 620", "140 620", "1200 80", "1100 80" })
			Jump(game, 20, button);
		Assert.Equal(0, Level.Jumps);
		RunTo(game, 56);
		// Only objects near the camera are switched on: the platform's enemy, not the one at x 165.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(RW_AI_Base)));

		Jump(game, 20, "40 80");
		Assert.Equal(1, Level.Jumps);
		float top = 0f;
		RunUntil(game, () => (top = Mathf.Max(top, Player.transform.position.y)) > 0f && Player.characterController.isGrounded);
		Assert.True(top > 11f);
		Assert.Equal(7f, Player.transform.position.y, 2);
		Assert.InRange(Player.transform.position.x, 70f, 90f);

		Transform camera = Camera.main.transform;
		Assert.Equal(Player.transform.position.x + 10f, camera.position.x, 2);
		Assert.Equal((camera.position.x - 10f) * 0.5f, Find("Background").transform.position.x, 2);

		RunTo(game, 100);
		Assert.Equal(2f, Player.transform.position.y, 2);
		Jump(game, 10);
		game.Execute("frames 10");
		game.Execute("press");
		RunUntil(game, () => (top = Mathf.Max(top, Player.transform.position.y)) > 0f && Player.characterController.isGrounded);
		game.Execute("release");
		Assert.True(top > 14f);
		Assert.Equal(1, Level.DoubleJumps);

		// Over the hazards a camera influence zone moves the view further ahead and down.
		RunTo(game, 380);
		Assert.InRange(camera.position.x - Player.transform.position.x, 13f, 16f);
		Assert.InRange(camera.position.y - Player.transform.position.y, 1f, 3f);

		// Past a full cycle of the repeating strip its two tiles still lie side by side, moved on with the run.
		float[] tiles = { Find("Skyline/Tile1").transform.position.x, Find("Skyline/Tile2").transform.position.x };
		Array.Sort(tiles);
		Assert.Equal(130f, tiles[1] - tiles[0], 2);
		Assert.InRange(tiles[0], Player.transform.position.x - 130f, Player.transform.position.x + 130f);

		// With the upper height limit just above the view, a jump takes the view's top edge up to the limit, no further.
		float half = Camera.main.orthographicSize;
		RW_PlayerCamera.PlayerCamera.MaxY = camera.position.y + half + 2f;
		float cameraTop = float.MinValue;
		Jump(game);
		RunUntil(game, () => (cameraTop = Mathf.Max(cameraTop, camera.position.y + half)) > 0f && Player.characterController.isGrounded);
		Assert.Equal(RW_PlayerCamera.PlayerCamera.MaxY, cameraTop, 2);
	}

	[Fact]
	public void OnTheFarSideABackLaneAOneWayLedgeSwitchedOnInViewAndAJumpDisabler()
	{
		Commands game = StartRun();
		CrossTheHazards(game);
		RunTo(game, 688);
		Jump(game);
		var meshPart = Find("World/Ledge/MeshPart").GetComponent<RW_PlatformMeshCollider>();
		var boxPart = Find("World/Ledge/BoxPart").GetComponent<RW_PlatformBoxCollider>();
		RunTo(game, 765);
		Assert.False(meshPart.enabled || boxPart.enabled);

		RunTo(game, 775);
		Assert.Equal(4f, Player.transform.position.z);
		RunTo(game, 795);
		Assert.Equal(0f, Player.transform.position.z);

		// The ledge is in view: both parts let the player jump up through them and land on top.
		RunTo(game, 816);
		Assert.True(meshPart.enabled && boxPart.enabled);
		Jump(game);
		RunUntil(game, () => Player.transform.position.y > 3f && Player.characterController.isGrounded);
		Assert.Equal(8f, Player.transform.position.y, 2);
		Assert.InRange(Player.transform.position.x, 830f, 850f);
		// The mesh part's collider keeps only the two upward triangles of its slab.
		Assert.Equal(new[] { 4, 6, 5, 4, 7, 6 }, ((MeshCollider)meshPart.collider).sharedMesh.triangles);
		RunTo(game, 880);
		Assert.Equal(2f, Player.transform.position.y, 2);

		// Entering the disabler in the air: no double jump, and no jump once landed.
		RunTo(game, 905);
		Jump(game, 10);
		RunTo(game, 921);
		Jump(game, 10);
		Assert.Equal(0, Level.DoubleJumps);
		RunUntil(game, () => Player.characterController.isGrounded);
		int jumps = Level.Jumps;
		Jump(game);
		Assert.Equal(jumps, Level.Jumps);
		Assert.Equal(2f, Player.transform.position.y, 2);
	}

	[Fact]
	public void CoinsPointsAndTheArtifactCountOnTheHud()
	{
		Commands game = StartRun();
		RunTo(game, 50);
		string shown = game.Show();
		Assert.Contains(Game + "Coins: 4$", shown);
		Assert.Contains(Game + "Points: 290", shown);
		Assert.True(Level.HasCollectedArtifact(ArtifactId.Artifact_1));

		// The coins left on the platform ahead are in view and spin with the shared rotation.
		RW_CoinRotation coin = ((RW_CoinRotation[])UnityEngine.Object.FindObjectsOfType(typeof(RW_CoinRotation))).First();
		game.Execute("frames 5");
		Assert.True(coin.enabled);
		Assert.Equal(RW_WorldCoinRotator.CoinRotator.GlobalCoinRotation, coin.transform.rotation);
		Assert.NotEqual(Quaternion.identity, coin.transform.rotation);
	}

	[Fact]
	public void AnEnemyStompedFromAboveBouncesAndCountsAndOneTouchedFromBelowHits()
	{
		Commands game = StartRun();
		RunTo(game, 73);
		game.Execute("press");
		RunUntil(game, () => Level.TotalEnemiesKilled == 1);
		Assert.Equal(1, Level.KilledEnemies["HoverShark"]);
		Assert.True(Player.basicMovement.movement.verticalVelocity > 20f);
		Assert.False(Player.lifeMarker.HasPopped);
		Assert.Contains(Game + "Points: 410", game.Show());

		game = StartRun();
		RunTo(game, 81.5f);
		Jump(game, 15);
		Assert.True(Player.lifeMarker.HasPopped);
		Assert.Equal(0, Level.TotalEnemiesKilled);
		// On the ground the player's attack kills the enemy ahead before it is touched.
		RunTo(game, 175);
		Assert.Equal(1, Level.TotalEnemiesKilled);
	}

	[Fact]
	public void TheAttackBreaksTheWallTheBarrelExplodesAndTheBombGoesOff()
	{
		Commands game = StartRun();
		RunTo(game, 125);
		Assert.Null(Find("World/Wall/Bricks"));
		Assert.NotNull(Find("World/Wall/Rubble"));
		Assert.Equal(1, Level.TotalDestructions);
		Assert.NotNull(Find("WorldLoad/WallBreakFX"));
		// The rubble has Burt say one of his smash lines.
		Assert.Equal(1, OneShots("Vox_BurtSmash"));

		RunTo(game, 194);
		Assert.NotNull(Find("BarrelExplosion(Clone)"));
		// The blast plays one of its sounds; Burt's "whoa" waits, as his smash line ended less than 2 s ago.
		Assert.Equal(1, OneShots("Sfx_BarrelBlast"));
		Assert.Equal(0, OneShots("Vox_BurtWhoa"));
		RunTo(game, 215);
		Assert.Null(Find("World/Barrel"));
		Assert.Null(Find("World/Bomb"));
		Assert.NotNull(Find("WorldLoad/BombExplosionFX"));
		Assert.False(Player.lifeMarker.HasPopped);
		// The blast's particles removed themselves; the wall's pooled effect has gone back to the pool.
		RunTo(game, 235);
		Assert.Null(Find("BarrelExplosion(Clone)"));
		Assert.Null(Find("WorldLoad/WallBreakFX"));
	}

	[Fact]
	public void AHitBoxForwardsTheAttackToATallTowerABombDropsPastTheSpikesAndAMineGoesOff()
	{
		Commands game = StartRun();
		CrossTheHazards(game);
		RunUntil(game, () => Find("World/Tower/Rubble") != null);
		Assert.True(Player.transform.position.x < 620f);
		Assert.Null(Find("World/Tower/Stones"));
		Assert.Equal(2, Level.TotalDestructions);
		GameObject fx = Find("WorldLoad/TowerBreakFX");
		Assert.All(fx.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
		// Once both of its particle systems are done the effect waits, switched off, in the pool.
		RunUntil(game, () => !fx.activeSelf);
		Assert.Same(fx, Find("WorldLoad").transform.Find("FXPool/TowerBreakFX").gameObject);

		// The bomb, let go as the player passes x 660, falls through the spike trap's volume and blows up on the ground.
		RunUntil(game, () => Find("World/HangingBomb/Explosion") != null);
		Assert.Equal(2f, Find("World/HangingBomb").transform.position.y, 2);
		Assert.Null(Find("World/HangingBomb/Body"));
		Assert.Null(Find("World/SpikeTrap2/Pain"));
		RunTo(game, 688);
		Assert.Null(Find("World/HangingBomb"));
		Assert.False(Player.lifeMarker.HasPopped);

		Jump(game);
		RunUntil(game, () => Find("World/Mine/Explosion") != null);
		game.Execute("frames 5");
		Assert.Null(Find("World/Mine/Body"));
		Assert.True(Player.lifeMarker.HasPopped);
		Assert.False(DeathScreenUp());
	}

	[Fact]
	public void APooledEffectDestroyedWithItsParentLeavesThePoolAndTheNextOneStillShows()
	{
		Commands game = StartRun();
		var holder = new GameObject("Holder");
		RW_FXPool.Instance.ActivateFX("GroundSlamFX", Vector3.zero, Quaternion.identity, holder.transform);
		UnityEngine.Object.Destroy(holder);
		game.Execute("frames 1");
		GameObject fx = RW_FXPool.Instance.ActivateFX("GroundSlamFX", Vector3.zero, Quaternion.identity, null);
		Assert.NotNull(fx);
		Assert.True(fx.activeInHierarchy);
	}

	[Fact]
	public void ADroppedBombThatMeetsAShelfThroughItsTriggerBlowsUpAndIsRemoved()
	{
		Commands game = StartRun();
		RunUntil(game, () => Find("World/ShelfBomb/Explosion") != null);
		Assert.InRange(Find("World/ShelfBomb").transform.position.y, 14f, 17f);
		Assert.NotNull(Find("World/ShelfBomb/Pain"));
		Assert.Null(Find("World/ShelfBomb/Body"));
		game.Execute("frames 40");
		Assert.Null(Find("World/ShelfBomb"));
		Assert.False(Player.lifeMarker.HasPopped);
	}

	[Fact]
	public void DamagePopsTheShieldThenTheDeathScreenResurrectsForCoinsAndRefusesWhenShort()
	{
		Commands game = StartRun();
		RunTo(game, 370);
		Assert.True(Player.lifeMarker.HasPopped);
		Assert.False(DeathScreenUp());

		RunUntil(game, DeathScreenUp);
		game.Execute("frames 1");
		Assert.InRange(Player.transform.position.x, 436f, 444f);
		string shown = game.Show();
		Assert.Contains(Death + "Resurrect/Cost: 100$", shown);
		Assert.Contains(Death + "Coins: 150", shown);
		Assert.Equal(0f, Time.timeScale);

		game.Execute("click " + Death + "Resurrect");
		game.Execute("frames 5");
		Assert.Contains(Game + "Coins: 4$", game.Show());
		Assert.Contains("AvailableCoins = 50", game.Execute("prefs"));

		// The trap door drops the player into its pit.
		RunUntil(game, DeathScreenUp);
		Assert.InRange(Player.transform.position.x, 500f, 516f);
		game.Execute("click " + Death + "Resurrect");
		game.Execute("frames 5");
		Assert.True(DeathScreenUp());
		Assert.Contains("AvailableCoins = 50", game.Execute("prefs"));
	}

	[Fact]
	public void TheTeleporterCarriesThePlayerPastTheWallAndTheCannonFires()
	{
		Commands game = StartRun();
		// An egg (as Dr Dodo drops them) blows up in the teleporter ahead: its blast does not teleport the player.
		RunTo(game, 240);
		RW_ResourceLoader.Instance.InstantiateResource("DodoEgg", new Vector3(270f, 10f, 0f), Quaternion.identity);
		RunUntil(game, () => Player.currentMovement is RW_Player_Teleport);
		Assert.InRange(Player.transform.position.x, 266f, 272f);
		RunTo(game, 332);
		Assert.IsType<RW_Player_Movement>(Player.currentMovement);
		Assert.Equal(2f, Player.transform.position.y, 2);

		GameObject cannon = Find("World/Cannon");
		Assert.False(cannon.GetComponent<Collider>().enabled);
		Assert.True(Find("World/Cannon/Smoke").GetComponent<ParticleSystem>().IsAlive());
	}

	[Fact]
	public void PauseResumeScreenshotSingleStepRestartAndMainMenu()
	{
		Commands game = StartLevel();
		game.Execute("click " + Game + "Pause");
		Assert.Null(Find("UI Root/HUD/Pause"));
		game.Execute("click " + Briefing + "Dismiss");
		game.Execute("frames 30");

		game.Execute("click " + Game + "Pause");
		float x = Player.transform.position.x;
		game.Execute("press");
		game.Execute("frames 20");
		game.Execute("release");
		Assert.Contains("UI Root/HUD/Pause/Title: Paused", game.Show());
		Assert.True(Find("UI Root/HUD/Pause").GetComponent<RW_HUDPauseTweener>().enabled);
		Assert.Equal(x, Player.transform.position.x);
		Assert.Equal(0, Level.Jumps);

		game.Execute("click UI Root/HUD/Pause/Screenshot");
		game.Execute("frames 5");
		Assert.Equal(x, Player.transform.position.x);
		game.Execute("click UI Root/HUD/Pause/Resume");
		game.Execute("frames 5");
		Assert.True(Player.transform.position.x > x);

		game.Execute("click UI Root/Debug/SingleStep");
		game.Execute("frames 1");
		x = Player.transform.position.x;
		game.Execute("click UI Root/Debug/SingleStep");
		game.Execute("frames 5");
		Assert.Equal(x + 20f / 60f, Player.transform.position.x, 3);
		game.Execute("click UI Root/Debug/NormalTime");
		game.Execute("frames 5");
		Assert.True(Player.transform.position.x > x + 1f);

		RunTo(game, 35);
		game.Execute("click " + Game + "Pause");
		game.Execute("click UI Root/HUD/Pause/Restart");
		game.Execute("frames 75");
		Assert.Equal("Level_1_1", Application.loadedLevelName);
		Assert.Equal(0f, Player.transform.position.x);
		Assert.Contains(Game + "Coins: 0$", game.Show());
		Assert.Contains("AvailableCoins = 154", game.Execute("prefs"));

		game.Execute("click " + Briefing + "Dismiss");
		game.Execute("frames 1");
		game.Execute("click " + Game + "Pause");
		game.Execute("click UI Root/HUD/Pause/MainMenu");
		game.Execute("frames 10");
		Assert.Equal("MainUI", Application.loadedLevelName);
	}

	[Fact]
	public void TheSoundToggleIsSavedAndStillMutesAfterARestart()
	{
		Commands game = StartLevel();
		Assert.Contains(Game + "Sound/On: [hud_sound_on]", game.Show());
		game.Execute("click " + Game + "Sound");
		Assert.Contains(Game + "Sound/Off: [hud_sound_off]", game.Show());
		Assert.True(AudioListener.pause);
		Assert.Contains("SoundMuted = 1", game.Execute("prefs"));

		game = StartLevel(newSave: false);
		Assert.Contains(Game + "Sound/Off: [hud_sound_off]", game.Show());
		Assert.True(AudioListener.pause);
		game.Execute("click " + Game + "Sound");
		Assert.False(AudioListener.pause);
		Assert.Contains("SoundMuted = 0", game.Execute("prefs"));
	}

	[Fact]
	public void JumpingClearOfTheFireGivesCloseCallPointsAndAPitKillsEvenWithTheShieldUp()
	{
		Commands game = StartRun();
		RunTo(game, 352);
		int points = Level.Points;
		Jump(game);
		RunTo(game, 380);
		Assert.Equal(points + 50, Level.Points);

		RunTo(game, 428);
		Jump(game);
		RunTo(game, 497);
		Jump(game);
		RunUntil(game, DeathScreenUp);
		Assert.InRange(Player.transform.position.x, 560f, 572f);
		Assert.False(Player.lifeMarker.HasPopped);
	}

	[Fact]
	public void ReleasingTheJumpEarlyCutsItShort()
	{
		Commands game = StartRun();
		game.Execute("frames 5");
		float tapTop = 0f, heldTop = 0f;
		Jump(game, 1);
		RunUntil(game, () => (tapTop = Mathf.Max(tapTop, Player.transform.position.y)) > 0f && Player.characterController.isGrounded);
		Jump(game);
		RunUntil(game, () => (heldTop = Mathf.Max(heldTop, Player.transform.position.y)) > 0f && Player.characterController.isGrounded);
		Assert.InRange(tapTop, 2.5f, 5f);
		Assert.True(heldTop > 11f);

		// On a touch device with the pressure-sensitive jump turned off, a tap jumps as high as a held jump.
		Player.jumpSettings.PressureSensitiveJumpEnabled = false;
		Application.platform = RuntimePlatform.IPhonePlayer;
		try
		{
			tapTop = 0f;
			Jump(game, 1);
			RunUntil(game, () => (tapTop = Mathf.Max(tapTop, Player.transform.position.y)) > 0f && Player.characterController.isGrounded);
			Assert.True(tapTop > 11f);
		}
		finally
		{
			Application.platform = RuntimePlatform.Android;
		}
	}

	[Fact]
	public void TheLevelSpawnsTheChosenCostumeAndAlsoStartsOnItsOwn()
	{
		TestGame.NewSaveFolder();
		Commands game = TestGame.Start();
		game.Execute("frames 10");
		RW_AppStartup.AppStartup.Settings.SelectedPlayer = "PlayerBurtNinja";
		RW_AppStartup.AppStartup.SwitchLevel(RW_GameData.GameData.GetLevelInformation("Level_1_1"), RW_LevelMode.Normal, false);
		game.Execute("frames 75");
		Assert.Equal("PlayerBurtNinja(Clone)", Player.name);
		// The level's own start object removed itself: the start scene's one goes on.
		Assert.Single(Resources.FindObjectsOfTypeAll(typeof(RW_AppStartup)));

		TestGame.NewSaveFolder();
		game = TestGame.Start("Level_1_1");
		game.Execute("frames 5");
		Assert.Equal("PlayerBurt(Clone)", Player.name);
		Assert.Contains(Briefing + "Dismiss/Label: Go!", game.Show());
		Assert.Equal(150, RW_AppStartup.AppStartup.Settings.AvailableCoins);
	}
}
