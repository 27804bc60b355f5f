using System;
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

/// <summary>Burtout, boosts and powerups in the boost test level, Level_1_2.</summary>
public class BoostTests
{
	/// <summary>Starts the game, equips the boost and plays Level_1_2 as the level description's Play
	/// does; the missions briefing is dismissed, so the run starts.</summary>
	static Commands Play(Boost boost)
	{
		TestGame.NewSaveFolder();
		Commands game = TestGame.Start();
		game.Execute("frames 10");
		RW_AppStartup.AppStartup.Settings.EquippedBoost = boost;
		RW_AppStartup.AppStartup.SwitchLevel(RW_GameData.GameData.GetLevelInformation("Level_1_2"), RW_LevelMode.Normal, false);
		RunUntil(game, () => Application.loadedLevelName == "Level_1_2" && RW_PlayerManager.Player != null, 10f);
		game.Execute("frames 5");
		Assert.Equal("", game.Execute("click UI Root/HUD/Game/Challenge UI(Clone)/Dismiss"));
		return game;
	}

	/// <summary>Runs frames until done holds, for at most the given seconds of game time.</summary>
	static void RunUntil(Commands game, Func<bool> done, float seconds)
	{
		for (int frame = 0; frame < seconds * 60f && !done(); frame++)
		{
			game.Execute("frames 1");
		}
		Assert.True(done());
	}

	static RW_Player Player { get { return RW_PlayerManager.Player; } }

	static bool Moving<T>() { return Player.currentMovement is T; }

	static int Kills(string enemy)
	{
		int kills;
		return RW_Stats.Stats.LevelStats.KilledEnemies.TryGetValue(enemy, out kills) ? kills : 0;
	}

	static float Fill(string path)
	{
		return Host.Find("UI Root").transform.Find(path).GetComponent<UIFilledSprite>().fillAmount;
	}

	[Fact]
	public void PointsFillTheBurtoutMeterAndBigBurtSlamsThenTurnsBackToBurt()
	{
		Commands game = Play(Boost.GroundPound);
		RunUntil(game, () => Player.transform.position.x > 100f, 10f);
		Assert.InRange(Fill("HUD/Game/Burtout/Fill"), 0.05f, 0.95f);

		// The row of coins fills the meter: Burt turns into Big Burt, the boost button waits meanwhile.
		RunUntil(game, () => RW_PlayerManager.Instance.State == RW_PlayerManager.PlayerState.BurtToBigBurt, 30f);
		Assert.True(RW_PlayerManager.BoostButtonDisabled);
		RunUntil(game, () => Player is RW_Player_BigBurt && Moving<RW_Player_Movement_BigBurt>(), 3f);
		Assert.Equal(RW_PlayerManager.PlayerState.Burtout, RW_PlayerManager.Instance.State);
		Assert.False(RW_PlayerManager.BoostButtonDisabled);

		// Jump, double jump, and a tap in the double jump slams: the enemy in the background lane falls.
		game.Execute("press");
		game.Execute("frames 10");
		game.Execute("release");
		game.Execute("frames 5");
		game.Execute("press");
		game.Execute("frames 2");
		game.Execute("release");
		game.Execute("frames 5");
		game.Execute("press");
		game.Execute("frames 2");
		game.Execute("release");
		Assert.True(Moving<RW_Player_Movement_BigBurtGroundSlam>());
		RunUntil(game, () => Moving<RW_Player_Movement_BigBurt>(), 2f);
		Assert.Equal(1, Kills("FatFairy"));

		// After the burtout's duration Big Burt turns back into Burt, and the boost button works again.
		RunUntil(game, () => RW_PlayerManager.Instance.State == RW_PlayerManager.PlayerState.Normal, 12f);
		Assert.Equal("PlayerBurt(Clone)", Player.name);
		Assert.Null(TestGame.Named("BigBurt(Clone)"));
		Assert.Equal(1, RW_Stats.Stats.LevelStats.BurtOuts);
		Assert.False(RW_PlayerManager.BoostButtonDisabled);
		game.Execute("click UI Root/HUD/Game/Boost");
		game.Execute("frames 1");
		Assert.True(Moving<RW_Player_GroundPound>());
	}

	[Theory]
	[InlineData(Boost.EnemyNuke)]
	[InlineData(Boost.MomToss)]
	[InlineData(Boost.HigherJumping)]
	[InlineData(Boost.GroundPound)]
	[InlineData(Boost.ArtifactCompass)]
	public void TheBoostButtonRunsTheEquippedBoostToItsEndThenItCoolsDown(Boost boost)
	{
		Commands game = Play(boost);
		game.Execute("frames 20");
		Assert.Equal("", game.Execute("click UI Root/HUD/Game/Boost"));
		game.Execute("frames 1");
		Assert.True(RW_PlayerManager.BoostButtonDisabled);
		float highest = 0f;
		switch (boost)
		{
			case Boost.EnemyNuke:
				// Big Burt flies to each enemy ahead, kills it and flies back.
				Assert.True(Moving<RW_Player_NukeBoost>());
				RunUntil(game, () => Moving<RW_Player_Movement>(), 10f);
				Assert.Equal(1, Kills("BabyLeprechaun"));
				Assert.Equal(1, Kills("DonkeyManta"));
				Assert.Equal(400, RW_Stats.Stats.LevelStats.Points);
				break;
			case Boost.MomToss:
				// Mom walks in; holding charges the throw, letting go throws Burt forward, the way he faces,
				// aimed at the press: a full charge (2.5 s) carries him MaxRange, 3 units, in a low arc.
				Assert.NotNull(TestGame.Named("MOMToss(Clone)"));
				game.Execute("frames 120");
				float x = Player.transform.position.x;
				game.Execute("press");
				game.Execute("frames 30");
				// The meter's arrow sits on Burt, as the HUD camera sees him.
				Vector3 arrow = Host.Find("UI Root/Camera").GetComponent<Camera>().WorldToViewportPoint(Host.Find("UI Root/HUD/Game/MomMeter/ArrowContainer/Arrow").transform.position);
				Vector3 burt = Camera.main.WorldToViewportPoint(Player.center);
				Assert.Equal(burt.x, arrow.x, 2);
				Assert.Equal(burt.y, arrow.y, 2);
				game.Execute("frames 120");
				game.Execute("release");
				RunUntil(game, () => { highest = Mathf.Max(highest, Player.transform.position.y); return Moving<RW_Player_Movement>(); }, 10f);
				Assert.InRange(highest, 2.2f, 2.5f);
				Assert.InRange(Player.transform.position.x, x + 3f, x + 4f);
				break;
			case Boost.HigherJumping:
				// The effect raises the jump until it ends.
				Assert.Equal(1.5f, Player.basicMovement.jump.JumpModifier);
				game.Execute("press");
				game.Execute("frames 5");
				RunUntil(game, () => { highest = Mathf.Max(highest, Player.transform.position.y); return Player.characterController.isGrounded; }, 3f);
				game.Execute("release");
				Assert.True(highest > 14f);
				RunUntil(game, () => !RW_PlayerManager.BoostButtonDisabled, 12f);
				Assert.Equal(1f, Player.basicMovement.jump.JumpModifier);
				break;
			case Boost.GroundPound:
				// Bigfoot stomps: the enemy near him falls and drops the rank's 5 coins.
				Assert.True(Moving<RW_Player_GroundPound>());
				Assert.NotNull(TestGame.Named("Bigfoot(Clone)"));
				RunUntil(game, () => Moving<RW_Player_Movement>(), 5f);
				Assert.Equal(1, Kills("BabyLeprechaun"));
				Assert.Equal(5, RW_Stats.Stats.LevelStats.Coins);
				break;
			case Boost.ArtifactCompass:
				// Dr Dodo points ahead and drops eggs until his time runs out.
				Assert.True(RW_DrDodo_Compass.IsActive);
				RunUntil(game, () => TestGame.Named("DodoEgg(Clone)") != null, 6f);
				RunUntil(game, () => !RW_DrDodo_Compass.IsActive, 12f);
				break;
		}
		RunUntil(game, () => !RW_PlayerManager.BoostButtonDisabled, 3f);
		float cooldown = RW_PlayerManager.EquippedBoostData.CooldownTime;
		Assert.InRange(RW_PlayerManager.BoostRechargeTimeLeft, cooldown - 3f, cooldown);
		game.Execute("frames 1");
		Assert.InRange(Fill("HUD/Game/Boost/Fill"), 0f, 0.2f);
	}

	[Fact]
	public void CoinsSkipTheCooldownWhenThereAreEnough()
	{
		Commands game = Play(Boost.GroundPound);
		game.Execute("frames 20");
		game.Execute("click UI Root/HUD/Game/Boost");
		RunUntil(game, () => !RW_PlayerManager.BoostButtonDisabled, 5f);
		Assert.Equal(5, RW_Stats.Stats.LevelStats.Coins);

		// With nearly all of the 20 s cooldown left, using it now costs 49 coins: refused, the cooldown runs on.
		game.Execute("click UI Root/HUD/Game/Boost");
		game.Execute("frames 1");
		Assert.True(Moving<RW_Player_Movement>());
		Assert.Equal(5, RW_Stats.Stats.LevelStats.Coins);
		Assert.True(RW_PlayerManager.BoostRechargeTimeLeft > 19f);

		// With 1.9 s left it costs 50 * 1.9 / 20 = 4.75, cut to 4 coins: paid, the boost runs at once
		// (meanwhile the magnet brought 3 coins).
		RunUntil(game, () => RW_PlayerManager.BoostRechargeTimeLeft <= 1.9f, 20f);
		game.Execute("click UI Root/HUD/Game/Boost");
		game.Execute("frames 1");
		Assert.True(Moving<RW_Player_GroundPound>());
		Assert.Equal(4, RW_Stats.Stats.LevelStats.Coins);
		Assert.Equal(1, RW_Stats.Stats.LevelStats.BoostUses[Boost.GroundPound].paidUses);
	}

	[Fact]
	public void TheNukeWithNoEnemyAheadTransformsBackAndStillCoolsDown()
	{
		Commands game = Play(Boost.EnemyNuke);
		RunUntil(game, () => Player.transform.position.x > 300f, 20f);
		int kills = RW_Stats.Stats.LevelStats.TotalEnemiesKilled;
		// Big Burt and the transform particles are loaded for it, so nothing fails on the way.
		List<string> log = TestGame.Capture(() =>
		{
			game.Execute("click UI Root/HUD/Game/Boost");
			game.Execute("frames 1");
			Assert.True(Moving<RW_Player_NukeBoost>());
			RunUntil(game, () => Moving<RW_Player_Movement>(), 3f);
		});
		Assert.DoesNotContain(log, line => line.StartsWith("Exception"));
		Assert.Equal(kills, RW_Stats.Stats.LevelStats.TotalEnemiesKilled);
		Assert.False(RW_AI_Base.MovementFrozen);
		Assert.Equal(20f, RW_PlayerManager.BoostRechargeTimeLeft, 0.1f);
	}

	[Fact]
	public void PowerupsArePickedUpTheirEffectsActAndWearOff()
	{
		Commands game = Play(Boost.GroundPound);
		Assert.NotNull(TestGame.Named("Powerup_Destroyer(Clone)"));

		// The destroyer breaks walls; invulnerability carries Burt through the fire unhurt.
		RunUntil(game, () => Player.transform.position.x > 112f, 10f);
		Assert.True(RW_PlayerManager.HasGameEffect<RW_EffectDestroyer>());
		Assert.True(RW_PlayerManager.HasEffect(EffectFlag.WallDestroyer));
		Assert.Null(TestGame.Named("Destroyer"));
		RunUntil(game, () => Player.transform.position.x > 160f, 5f);
		Assert.True(RW_PlayerManager.HasEffect(EffectFlag.Invulnerable));
		Assert.False(Player.lifeMarker.HasPopped);
		RunUntil(game, () => Player.transform.position.x > 228f, 5f);
		foreach (EffectFlag flag in new[] { EffectFlag.EnemyFreeze, EffectFlag.CurrencyMagnet, EffectFlag.PointMultiplier, EffectFlag.DroidCannon })
		{
			Assert.True(RW_PlayerManager.HasEffect(flag), flag.ToString());
		}

		// Frozen enemies stand still.
		RunUntil(game, () => Player.transform.position.x > 250f, 2f);
		Transform walker = TestGame.Named("EvilTiki").transform;
		float x = walker.position.x;
		game.Execute("frames 30");
		Assert.Equal(x, walker.position.x);

		// Each effect ends after its time; a flag that two effects turned on stays until both have ended.
		RunUntil(game, () => Player.transform.position.x > 290f, 2f);
		Assert.Null(TestGame.Named("Effect_Resurrect(Clone)"));
		Assert.True(RW_PlayerManager.HasEffect(EffectFlag.Invulnerable));
		RunUntil(game, () => !RW_PlayerManager.HasEffect(EffectFlag.WallDestroyer), 2f);
		RunUntil(game, () => !RW_PlayerManager.HasEffect(EffectFlag.Invulnerable), 2f);
		RunUntil(game, () => !RW_PlayerManager.HasEffect(EffectFlag.DroidCannon), 4f);
		Assert.False(RW_PlayerManager.HasGameEffect<RW_EffectBase>());
		for (EffectFlag flag = EffectFlag.None; flag < EffectFlag.Max; flag++)
		{
			Assert.False(RW_PlayerManager.HasEffect(flag), flag.ToString());
		}
	}

	[Fact]
	public void TheMagnetTheMultiplierAndTheDroidActUntilTheirTimeIsUp()
	{
		Commands game = Play(Boost.GroundPound);
		RW_AppStartup.AppStartup.Settings.SetPowerupRank(PowerupType.PT_Destroyer, 2);
		RW_AppStartup.AppStartup.Settings.SetPowerupRank(PowerupType.PT_PointMultiplier, 2);
		RunUntil(game, () => RW_PlayerManager.HasEffect(EffectFlag.DroidCannon), 12f);
		RW_PlayerSoundHandler sound = RW_WorldLoad.PlayerSoundHandler;
		Assert.True(sound.CoinMagnetLoop.isPlaying && sound.BasketDroidLoop.isPlaying);

		// The three 5-point coins overhead fly to Burt, and the droid shoots the enemy ahead: points count double.
		int points = RW_Stats.Stats.LevelStats.Points;
		List<string> log = TestGame.Capture(() => RunUntil(game, () => Player.transform.position.x > 300f, 6f));
		Assert.Contains("Log: EvilTiki killed: CannonDroidDeath", log);
		Assert.DoesNotContain(log, line => line.StartsWith("Error"));
		Assert.Equal(1, Kills("EvilTiki"));
		Assert.Equal(3, RW_Stats.Stats.LevelStats.Coins);
		Assert.Equal(points + 2 * (3 * 5 + 100), RW_Stats.Stats.LevelStats.Points);

		// The powerup warning plays before an effect ends, and waits while the game is paused.
		RunUntil(game, () => sound.PowerupWarning.isPlaying, 6f);
		game.Execute("click UI Root/HUD/Game/Pause");
		game.Execute("frames 1");
		Assert.False(sound.PowerupWarning.isPlaying);
		game.Execute("click UI Root/HUD/Pause/Resume");
		game.Execute("frames 1");
		Assert.True(sound.PowerupWarning.isPlaying);

		// The magnet's end sound stops the warning; the droid, in its last seconds too, starts it again.
		RunUntil(game, () => !RW_PlayerManager.HasEffect(EffectFlag.CurrencyMagnet), 7f);
		game.Execute("frames 1");
		Assert.True(sound.PowerupWarning.isPlaying);

		// Their time is up: the loops stop. The destroyer and the multiplier, upgraded to rank 2, still run.
		RunUntil(game, () => !RW_PlayerManager.HasEffect(EffectFlag.DroidCannon), 2f);
		Assert.False(sound.CoinMagnetLoop.isPlaying || sound.BasketDroidLoop.isPlaying);
		Assert.True(RW_PlayerManager.HasEffect(EffectFlag.WallDestroyer));

		// The coin overhead now stays where it is.
		RunUntil(game, () => Player.transform.position.x > 450f, 3f);
		Assert.Equal(6, RW_Stats.Stats.LevelStats.Coins);
		Assert.NotNull(TestGame.Named("Late High Coin"));

		// The multiplier goes with Burt into Big Burt: his 100-point coins count double.
		RW_Player burt = Player;
		RunUntil(game, () => Player is RW_Player_BigBurt && Moving<RW_Player_Movement_BigBurt>(), 10f);
		int coins = RW_Stats.Stats.LevelStats.Coins;
		points = RW_Stats.Stats.LevelStats.Points;
		RunUntil(game, () => RW_Stats.Stats.LevelStats.Coins > coins, 1f);
		Assert.Equal(points + 2 * 100, RW_Stats.Stats.LevelStats.Points);

		// At its end neither keeps it.
		RunUntil(game, () => !RW_PlayerManager.HasEffect(EffectFlag.PointMultiplier), 5f);
		Assert.Equal(0f, Player.CurrentPointMultiplierAdd);
		Assert.Equal(0f, burt.CurrentPointMultiplierAdd);
	}
}
