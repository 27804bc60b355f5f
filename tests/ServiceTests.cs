/*
 * Starts the game in various scenes and checks log lines, the shown UI and the saved prefs for
 * ads, analytics, the iTween samples, root motion, the frame light, purchases, news downloads and
 * the main menu's dialogs. Capture and Run come through the static import of TestGame; Capture
 * gathers the log lines written while its action runs, so most checks match log text. News tests
 * use NewsServer, which runs python3's http.server and points the download host at its loopback
 * port through an environment variable that Up and Down set and Dispose restores. RunUntil and
 * Settle run frames while downloads finish in the background. Application.platform and environment
 * variables are process-wide, so tests that change them restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Example;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Services and samples: ads, analytics and logging, the iTween samples, the frame light
/// and root motion, coin-pack content and the news download; in the main menu the
/// coin tab, the news button and dialog, the stats dialog and the movie dialog.
/// </summary>
public class ServiceTests
{
	/// <summary>
	/// The iTween sample's GUI button is labelled with this site and opens it, so clicks and log
	/// lines match on the same string.
	/// </summary>
	const string ITweenSite = "http://itween.pixelplacement.com";
	const string Cam = "UI Root/Camera/";
	const string CoinPanel = "UI Root/Store Screen/Anchor/Panels/Coins/";
	const string Stats = Cam + "StatsDialog(Clone)/Stats/";
	const string Movies = Cam + "Movie Dialog(Clone)/";

	[Fact]
	public void AdsRegisterAtStartAnalyticsFollowScreensAndStoreTabsAndAReleaseBuildLogsOnlyWarnings()
	{
		TestGame.NewSaveFolder();
		// The first run uses the default build setting, under which analytics events are logged.
		List<string> log = Capture(() => Run(TestGame.Start(), "frames 120", "click UI Root/Splash Screen/Anchor/Play",
			"frames 80", "click UI Root/Button Bar/Store", "frames 80", "click UI Root/Store Screen/Anchor/Tabs/Powerups", "frames 1"));
		Assert.Contains(log, l => l.StartsWith("Log: ChartBoostAndroid.init"));
		Assert.Contains("Log: Analytics event: Screen visited: World Select", log);
		Assert.Contains("Log: Analytics event: Screen visited: Store from Store", log);
		Assert.Contains("Log: Analytics event: Store tab selected: Powerups", log);

		// GAME_DEBUG_BUILD is 0 for this start only; WithSetting puts the old value back
		// afterwards.
		List<string> release = Capture(() => WithSetting("GAME_DEBUG_BUILD", "0", () =>
		{
			var game = TestGame.Start();
			Run(game, "frames 120", "click UI Root/Splash Screen/Anchor/Play", "frames 80");
			// Answering a button no alert has produces a warning, which shows warnings still reach
			// the log in a release build.
			game.Execute("answer Nope");
		}));
		Assert.Contains("Warning: No open alert has the button Nope", release);
		Assert.DoesNotContain(release, l => l.Contains("Analytics event") || l.Contains("android language"));
	}

	[Fact]
	public void AdsAreOnlyCalledOnAndroid()
	{
		TestGame.NewSaveFolder();
		RuntimePlatform platform = Application.platform;
		// Set before Start because ad registration happens at startup; the finally puts the
		// platform back even if Start throws.
		Application.platform = RuntimePlatform.IPhonePlayer;
		List<string> log;
		try
		{
			log = Capture(() => TestGame.Start());
		}
		finally
		{
			Application.platform = platform;
		}
		Assert.DoesNotContain(log, l => l.Contains("ChartBoostAndroid"));
	}

	[Fact]
	public void ITweenSamplesMoveAndTurnAndTheirGuiButtonOpensTheSite()
	{
		TestGame.NewSaveFolder();
		// lowestForward starts at 1, the largest y a unit vector can have, so any frame lowers it.
		float furthest = 0f, lowestForward = 1f;
		List<string> log = Capture(() =>
		{
			var game = TestGame.Start("iTweenSamples");
			for (int i = 0; i < 100; i++)
			{
				game.Execute("frames 1");
				// Tracks the largest x and the lowest forward.y reached over 100 frames.
				furthest = Math.Max(furthest, Host.Find("Mover").transform.position.x);
				lowestForward = Math.Min(lowestForward, Host.Find("Rotator").transform.forward.y);
			}
			Assert.True(Host.Find("Mover").transform.position.x < furthest, "ping-pong brings the mover back");
			Assert.Equal("", game.Execute("click " + ITweenSite));
			game.Execute("frames 1");
		});
		// The mover peaks at x 2, to three decimals.
		Assert.Equal(2f, furthest, 3);
		Assert.True(lowestForward < -0.999f, "a quarter turn about x points forward down");
		Assert.Contains(log, l => l.StartsWith("Log: GUI label: iTween can spin"));
		Assert.Contains("Log: GUI button: [" + ITweenSite + "]", log);
		Assert.Contains("Log: Application.OpenURL: " + ITweenSite, log);
		Assert.DoesNotContain(log, l => l.StartsWith("Error:") || l.StartsWith("Exception:"));
	}

	[Fact]
	public void RootMotionMeasuresThePlayersRootWhileTheRunClipPlaysAndPinsIt()
	{
		TestGame.NewSaveFolder();
		var game = TestGame.Start("Level_1_1");
		Run(game, "frames 5", "click UI Root/HUD/Game/Challenge UI(Clone)/Dismiss", "frames 30");
		// AnimInfoStates holds per-clip measurements that the player's RW_RootMotion updates every
		// frame.
		var rootMotion = RW_PlayerManager.Player.GetComponent<RW_RootMotion>();
		Vector3 measured = Vector3.zero;
		for (int i = 0; i < 40; i++)
		{
			game.Execute("frames 1");
			// Summing deltaPosition over 40 frames gives the run clip's total measured movement.
			measured += rootMotion.AnimInfoStates["Burt_Run"].deltaPosition;
		}
		Assert.True(RW_PlayerManager.Player.animation.IsPlaying("Burt_Run"));
		// The movement is measured along x only, while the Root node's local position stays at
		// zero, so the motion is measured and the node is held in place.
		Assert.True(measured.x > 0f && measured.y == 0f && measured.z == 0f, "measured " + measured);
		Assert.Equal(Vector3.zero, Host.Find("PlayerBurt(Clone)/Root").transform.localPosition);

		// The run clip turns nothing, so its start and end axes (Burt faces +x) agree.
		RW_RootMotion.AnimInfo run = rootMotion.AnimInfoStates["Burt_Run"];
		Assert.Equal(0f, Vector3.Angle(Vector3.forward, run.totalRotation * Vector3.forward), 2);
		// A pose that turns the root node 3 degrees a frame is measured as that turn (a wrap of the clip gives none).
		Transform root = Host.Find("PlayerBurt(Clone)/Root").transform;
		float turned = 0f;
		// 20 steps of 3 degrees make 60; the lower bound of 50 leaves room for up to three frames
		// lost to clip wraps, the upper bound for rounding.
		for (int i = 1; i <= 20; i++)
		{
			root.localEulerAngles = new Vector3(0f, 3f * i, 0f);
			game.Execute("frames 1");
			turned += Vector3.Angle(Vector3.forward, run.deltaRotation * Vector3.forward);
		}
		Assert.InRange(turned, 50f, 60.1f);
	}

	[Fact]
	public void FrameLightTurnsYellowThenRedAsFramesTakeLonger()
	{
		TestGame.NewSaveFolder();
		var game = TestGame.Start("Diagnostics");
		var sprite = Host.Find("UI Root/FPS Light").GetComponent<UISprite>();
		// Each pair sets Time.timeScale, runs one frame and expects the light's colour: 0 gives
		// green, 1.5 yellow, 3 red, and the final 1 shows the light going back to green.
		var expected = new[] { (0f, Color.green), (1.5f, Color.yellow), (3f, Color.red), (1f, Color.green) };
		foreach (var (scale, colour) in expected)
		{
			Time.timeScale = scale;
			game.Execute("frames 1");
			Assert.Equal(colour, sprite.color);
		}
	}

	[Fact]
	public void GiveContentMessageAddsCoinsAndTurnsAdsOff()
	{
		TestGame.NewSaveFolder();
		var game = TestGame.Start();
		game.Execute("frames 3");
		int coins = Settings().AvailableCoins;
		// What RW_IAP_Android sends once a paid coin pack is consumed.
		RW_IAP.IAP.SendMessage("IAPMessageHandler", "RW_PurchaseEventGiveContent:Consumable:coins.pack:Coins:1000");
		string prefs = game.Execute("prefs");
		// The 1000 from the message's last field is added to the coins, and ads are switched off.
		Assert.Contains("AvailableCoins = " + (coins + 1000), prefs);
		Assert.Contains("AdsEnabled = False", prefs);
	}

	[Fact]
	public void NewsDownloadsItsJsonAndImageFromTheMappedHost()
	{
		TestGame.NewSaveFolder();
		// The server is disposed before the asserts, so the fetched values must stay after it has
		// stopped.
		using (NewsServer.Up())
		{
			var game = TestGame.Start("News");
			RunUntil(game, () => RW_NewsFetcher.NewsIsNew);
		}
		Assert.Equal("news-1", RW_NewsFetcher.LastKey);
		Assert.Equal("Store Screen", RW_NewsFetcher.Destination);
		Assert.Equal("http://downloads.example/public/newsImage.png", RW_NewsFetcher.Image.name);
		// The image is cached in persistentDataPath, which the server-down case below reads back.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "newsImage.bin")));
	}

	[Fact]
	public void NewsWithTheServerDownComesFromTheCacheOrNotAtAll()
	{
		TestGame.NewSaveFolder();
		using (NewsServer.Down())
		{
			// With nothing listening, Settle waits until a probe request has failed, and no news
			// may be set.
			Settle(TestGame.Start("News"));
			Assert.Null(RW_NewsFetcher.Image);
			Assert.Null(RW_NewsFetcher.Destination);
			Assert.False(RW_NewsFetcher.NewsIsNew);
		}
		using (NewsServer.Up())
		{
			// The first start with the server up marks the news new; a second start sees the same
			// key and does not.
			RunUntil(TestGame.Start("News"), () => RW_NewsFetcher.NewsIsNew);
			Settle(TestGame.Start("News"));
			Assert.False(RW_NewsFetcher.NewsIsNew); // same key: not new again
		}
		using (NewsServer.Down())
		{
			// The server is down again, but the image and destination come from the cache the
			// earlier start left.
			Settle(TestGame.Start("News"));
			Assert.NotNull(RW_NewsFetcher.Image);
			Assert.Equal("Store Screen", RW_NewsFetcher.Destination);
			Assert.False(RW_NewsFetcher.NewsIsNew);
		}
	}

	// ---- The main menu's service dialogs -------------------------------------------------------

	[Fact]
	public void CoinTabOpensWithThePacksNotLoadedAndABuyTapStopsShortOfBilling()
	{
		var game = LaunchMenu();
		int coins = Settings().AvailableCoins;
		List<string> log = Capture(() => Run(game, "click UI Root/Button Bar/Store", "frames 80",
			"click " + CoinPanel + "Small Pack", "click " + CoinPanel + "Coin Doubler", "frames 3"));
		string shown = game.Show();
		Assert.Contains("UI Root/Store Screen/Anchor/Tabs/Coins/On: [UITabOn]", shown);
		Assert.Contains(CoinPanel + "Small Pack/Name: Small Coin Pack", shown);
		Assert.Contains(CoinPanel + "Small Pack/Price: $0.00", shown);
		Assert.Contains(CoinPanel + "Coin Doubler/Price: $0.00", shown);
		Assert.DoesNotContain("Coin Doubler/Bought", shown);
		Assert.Contains("Log: Purchasing coins.small", log);
		Assert.Contains("Log: Purchasing elvetro.burtdestruction.coinmultiplier", log);
		// With the offer list unloaded the button asks billing nothing: no purchase, no failure, no alert.
		Assert.DoesNotContain(log, l => l.Contains("Purchase failed") || l.Contains("Alert:") || l.StartsWith("Warning:")
			|| l.StartsWith("Error:") || l.StartsWith("Exception:"));
		// No coins are added by either tap.
		Assert.Equal(coins, Settings().AvailableCoins);
	}

	[Fact]
	public void NewsBadgeLightsAndTheDialogShowsTheImageAndItsActionOpensTheNamedScreen()
	{
		Commands game;
		using (NewsServer.Up())
		{
			game = LaunchMenu();
			// The badge is checked after the server is gone, so it rests on the news already
			// fetched.
			RunUntil(game, () => RW_NewsFetcher.NewsIsNew);
		}
		Run(game, "frames 1");
		Assert.Contains("UI Root/Button Bar/News/New: [UINewBadge]", game.Show());
		Run(game, "click UI Root/Button Bar/News", "frames 1");
		string dialog = game.Show();
		Assert.Contains(Cam + "NewsDialog(Clone)/Action: Check it out!", dialog);
		Assert.DoesNotContain("No News", dialog);
		// Opening the dialog clears the new badge.
		Assert.DoesNotContain("News/New", dialog);
		Assert.Equal("http://downloads.example/public/newsImage.png",
			Host.Find(Cam + "NewsDialog(Clone)/Image").GetComponent<UITexture>().mainTexture.name);

		// The news destination names the store screen, and the action opens it on its coins tab.
		Run(game, "click " + Cam + "NewsDialog(Clone)/Action", "frames 80");
		Assert.Contains("UI Root/Store Screen/Anchor/Tabs/Coins/On: [UITabOn]", game.Show());
		Assert.DoesNotContain("NewsDialog", game.Show());
	}

	[Fact]
	public void StatsDialogShowsThePlayedTotalsAndItsButtonsReachTheSocialStandIn()
	{
		var game = LaunchMenu();
		RW_LevelInformation level = RW_GameData.GameData.GetLevelInformation("Level_1_1");
		RW_Stats stats = RW_Stats.Stats;
		// What a level's run reports, from its start to the level-complete screen.
		stats.OnLevelStart(level);
		stats.OnCoinCollected(1, 40);
		stats.OnPointCollected(100, 1200);
		stats.LevelStats.GiveJump();
		stats.LevelStats.GiveDoubleJump();
		stats.OnAIDeath("BabyLeprechaun", DeathReason.HitFromAbove);
		stats.OnDestructibleDestroyed("Crate");
		stats.OnPlayerDeath(Vector3.zero, DeathReason.SpikeTrap);
		stats.OnLevelFinished(level);

		Run(game, "click UI Root/Button Bar/Stats", "frames 1");
		string shown = game.Show();
		// Each total is shown under Stats with a "Lifetime" prefix.
		foreach (string total in new[] { "Coins: 40", "Points: 1200", "Jumps: 1", "DoubleJumps: 1", "Kills: 1",
			"Kills_BabyLeprechaun: 1", "Destructibles: 1", "Deaths: 1", "DeathsToSpikeTraps: 1", "LevelsPlayed: 1" })
			Assert.Contains(Stats + "Lifetime" + total, shown);
		Assert.Contains(Stats + "LifetimeCoins/Title: Coins Collected", shown);

		List<string> log = Capture(() => Run(game, "click " + Cam + "StatsDialog(Clone)/Leaderboard",
			"click " + Cam + "StatsDialog(Clone)/Achievements", "frames 1"));
		// The leaderboard button reaches the social call; the achievements button instead fails to
		// sign in and raises the alert.
		Assert.Contains("Log: Social.ShowLeaderboardUI", log);
		Assert.Contains("Log: Social: the local user cannot sign in here", log);
		Assert.DoesNotContain("Log: Social.ShowAchievementsUI", log);
		Assert.Contains("alert: Game Center not Available - Game Center is not available, please go to the Game Center app and Sign In. [OK]", game.Show());
		// The alert has to be answered before the dialog's close button takes effect.
		Run(game, "answer OK", "click " + Cam + "StatsDialog(Clone)/Close", "frames 1");
		Assert.DoesNotContain("StatsDialog", game.Show());
	}

	[Fact]
	public void MovieDialogShowsReachedMoviesUnlockedAndWatchPlaysThemFullScreen()
	{
		var game = LaunchMenu();
		Run(game, "click UI Root/Button Bar/Movies", "frames 1");
		string shown = game.Show();
		// World 1 is reached on a new save, so its movie is playable while World 2 stays locked.
		Assert.Contains(Movies + "World 1/Play: [UIPlay]", shown);
		Assert.DoesNotContain(Movies + "World 1/Locked", shown);
		Assert.Contains(Movies + "World 2/Locked: [UILock]", shown);

		List<string> log = Capture(() => Run(game, "click " + Movies + "World 1"));
		Assert.Contains("Log: Playing full-screen movie: World1Intro.mp4", log);
		// Watching a movie is recorded in the prefs.
		Assert.Contains("Movie_World1Intro.mp4 = 1", game.Execute("prefs"));
		log = Capture(() => Run(game, "click " + Movies + "World 2"));
		// A locked movie plays nothing and raises the locked alert.
		Assert.DoesNotContain(log, l => l.Contains("full-screen movie"));
		Assert.Contains("alert: Movie Locked - Movie is currently locked. [OK]", game.Show());
		Run(game, "answer OK", "click " + Movies + "Close", "frames 1");
		Assert.DoesNotContain("Movie Dialog", game.Show());
	}

	// ---- Rules the menu's service dialogs rest on ----------------------------------------------

	[Fact]
	public void ARestoredCoinDoublerDoublesCoinsAddsNoneShowsItsCheckmarkAndItsBuyButtonTurnsOff()
	{
		var game = LaunchMenu();
		int coins = Settings().AvailableCoins;
		// A restore message for the doubler, not a purchase.
		RW_IAP.IAP.SendMessage("IAPMessageHandler", "RW_RestoreEventGiveContent:NonConsumable:elvetro.burtdestruction.coinmultiplier:Unlock:1");
		string prefs = game.Execute("prefs");
		// The multiplier becomes 2, coins stay as they were and ads turn off.
		Assert.Contains("GlobalCoinMultiplier = 2", prefs);
		Assert.Contains("AvailableCoins = " + coins, prefs);
		Assert.Contains("AdsEnabled = False", prefs);
		List<string> log = Capture(() => Run(game, "click UI Root/Button Bar/Store", "frames 80", "click " + CoinPanel + "Coin Doubler"));
		Assert.Contains(CoinPanel + "Coin Doubler/Bought: [UICheck]", game.Show());
		Assert.Contains(CoinPanel + "Coin Doubler/Price: $0.00", game.Show());
		// Tapping a bought doubler starts no purchase.
		Assert.DoesNotContain(log, l => l.StartsWith("Log: Purchasing"));
	}

	[Fact]
	public void NewsActionOpensAUrlAndCachedNewsMayAskForAnAdInsteadOfTheDialog()
	{
		// A new folder per run, named by a GUID, so it cannot collide with another test's files.
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "public"));
		File.Copy(Path.Combine(NewsServer.StubFolder(), "public", "newsImage.png"), Path.Combine(folder, "public", "newsImage.png"));
		// The news links to a web address instead of a screen and carries the ad flag.
		File.WriteAllText(Path.Combine(folder, "public", "newsAndroid.json"), "{\"key\": \"sale-1\", \"imageSource\": "
			+ "\"http://downloads.example/public/newsImage.png\", \"destination\": \"http://shop.example/sale\", \"chartboost\": \"true\"}");
		Commands game;
		List<string> log;
		using (NewsServer.Up(folder))
		{
			game = LaunchMenu();
			RunUntil(game, () => RW_NewsFetcher.NewsIsNew);
			log = Capture(() => Run(game, "click UI Root/Button Bar/News", "frames 1", "click " + Cam + "NewsDialog(Clone)/Action", "frames 1"));
		}
		// An address destination is opened as a URL, and the dialog closes.
		Assert.Contains("Log: Application.OpenURL: http://shop.example/sale", log);
		Assert.DoesNotContain("NewsDialog", game.Show());

		using (NewsServer.Down())
		{
			// Relaunch keeps the save, so the cached news with its ad flag is used while the
			// server is down.
			game = Relaunch();
			log = Capture(() => Run(game, "click UI Root/Button Bar/News", "frames 1"));
		}
		// With the flag set, the news button asks for an interstitial, which shows nothing here,
		// and no dialog opens.
		Assert.Contains("Log: ChartBoostAndroid.showInterstitial(News): nothing shown", log);
		Assert.DoesNotContain("NewsDialog", game.Show());
	}

	[Fact]
	public void WithNoNewsTheDialogShowsItsDefaultTextAndTheActionDoesNothing()
	{
		Commands game;
		using (NewsServer.Down())
		{
			game = LaunchMenu();
			Run(game, "click UI Root/Button Bar/News", "frames 1");
			Run(game, "click " + Cam + "NewsDialog(Clone)/Action", "frames 1");
		}
		string shown = game.Show();
		Assert.DoesNotContain("News/New", shown);
		// The dialog falls back to its default text and its action leaves the splash screen in
		// place.
		Assert.Contains(Cam + "NewsDialog(Clone)/No News: No news right now.", shown);
		Assert.Contains("UI Root/Splash Screen/Anchor/Play: Play", shown);
	}

	[Fact]
	public void AWorldMovieUnlocksOnceTheWorldIsReachedAndOffTheDeviceItIsOnlyLogged()
	{
		var game = LaunchMenu();
		// Finishing Level_1_3 reaches World 2, which unlocks its movie.
		Settings().OnLevelFinished(RW_GameData.GameData.GetLevelInformation("Level_1_3"));
		Run(game, "click UI Root/Button Bar/Movies", "frames 1");
		Assert.Contains(Movies + "World 2/Play: [UIPlay]", game.Show());

		RuntimePlatform platform = Application.platform;
		// Off the device platform the movie is only logged, so it is not marked as watched in the
		// prefs.
		Application.platform = RuntimePlatform.WindowsPlayer;
		List<string> log;
		try
		{
			log = Capture(() => Run(game, "click " + Movies + "World 2"));
		}
		finally
		{
			Application.platform = platform;
		}
		Assert.Contains("Log: Would have played: World2Intro.mp4", log);
		Assert.DoesNotContain(log, l => l.Contains("full-screen movie"));
		Assert.DoesNotContain("Movie_World2Intro.mp4 = 1", game.Execute("prefs"));
	}

	/// <summary>A fresh launch on a new save, on the main menu's splash screen with its button bar.</summary>
	static Commands LaunchMenu()
	{
		// A new save folder, so every dialog test starts from empty progress.
		TestGame.NewSaveFolder();
		return Relaunch();
	}

	/// <summary>Starts the game again on the same save, as a new process.</summary>
	static Commands Relaunch()
	{
		var game = TestGame.Start();
		// 120 frames take startup to the splash screen with the button bar.
		Run(game, "frames 120");
		return game;
	}

	static PersistentPlayerSettings Settings()
	{
		return RW_AppStartup.AppStartup.Settings;
	}


	static void WithSetting(string name, string value, Action run)
	{
		// The old value may be null; setting null back removes the variable again.
		string old = Environment.GetEnvironmentVariable(name);
		Environment.SetEnvironmentVariable(name, value);
		try
		{
			run();
		}
		finally
		{
			Environment.SetEnvironmentVariable(name, old);
		}
	}

	/// <summary>Runs frames while the downloads go on in the background, until done() or 10 s.</summary>
	static void RunUntil(Commands game, Func<bool> done)
	{
		// Wall-clock time, because the downloads run on their own; the 5 ms sleep gives them time
		// between frames.
		var clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 10)
		{
			game.Execute("frames 1");
			Thread.Sleep(5);
		}
		// done() is checked once more, so a timeout fails the test instead of returning quietly.
		Assert.True(done(), "timed out");
	}

	/// <summary>Runs frames until a request made now to the news host has been answered, then a few more,
	/// so the fetcher's own earlier request has been answered and handled.</summary>
	static void Settle(Commands game)
	{
		// The probe asks the same address the fetcher uses; it needs a scene with a News object.
		var probe = new WWW(Host.Find("News").GetComponent<RW_NewsFetcher>().newsSource);
		RunUntil(game, () => probe.isDone);
		// Three more frames let the fetcher handle its own answer.
		game.Execute("frames 3");
	}

	/// <summary>The download server: python3's http.server over stubs/news on a free port of 127.0.0.1,
	/// with the code's download host mapped to it; Down() maps the host to a port nothing listens on.</summary>
	sealed class NewsServer : IDisposable
	{
		Process process;

		/// <summary>The project's stubs/news folder.</summary>
		public static string StubFolder()
		{
			string folder = AppContext.BaseDirectory;
			// Walks up from the build output folder until a stubs/news folder is found.
			while (!Directory.Exists(Path.Combine(folder, "stubs", "news")))
				folder = Path.GetDirectoryName(folder.TrimEnd('/'));
			return Path.Combine(folder, "stubs", "news");
		}

		/// <summary>Serves stubs/news, or the given folder in its place.</summary>
		public static NewsServer Up(string folder = null)
		{
			// Down picks the free port and sets the host mapping; Up then starts the server on
			// that port.
			var server = Down();
			var start = new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + server.port + " --directory " + (folder ?? StubFolder()))
			{
				// Output is redirected and drained by empty handlers, so the child's pipes never
				// fill and stall it.
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			server.process = Process.Start(start);
			server.process.OutputDataReceived += (s, e) => { };
			server.process.ErrorDataReceived += (s, e) => { };
			server.process.BeginOutputReadLine();
			server.process.BeginErrorReadLine();
			var clock = Stopwatch.StartNew();
			// Waits up to 10 s for a connection to succeed; after that it returns anyway.
			while (!server.Listening() && clock.Elapsed.TotalSeconds < 10)
				Thread.Sleep(50);
			return server;
		}

		public static NewsServer Down()
		{
			// Port 0 lets the system choose a free port; the listener is stopped once it is read,
			// so for Down nothing listens there and for Up python3 can bind it.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var server = new NewsServer { port = ((IPEndPoint)listener.LocalEndpoint).Port };
			// The previous mapping is saved before it is overwritten so Dispose can restore it.
			server.oldMap = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_HOST_MAP");
			listener.Stop();
			Environment.SetEnvironmentVariable("GAME_DOWNLOAD_HOST_MAP", "downloads.example=127.0.0.1:" + server.port);
			return server;
		}

		int port;
		string oldMap;

		bool Listening()
		{
			try
			{
				// A successful connect means the server is accepting; a refused one throws
				// SocketException.
				using (new TcpClient("127.0.0.1", port))
					return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		public void Dispose()
		{
			// Restores the previous host mapping, then stops the server, waiting up to 5 s for it
			// to exit.
			Environment.SetEnvironmentVariable("GAME_DOWNLOAD_HOST_MAP", oldMap);
			if (process != null)
			{
				process.Kill();
				process.WaitForExit(5000);
				process.Dispose();
			}
		}
	}
}
