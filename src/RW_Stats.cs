/*
 * Routes gameplay notifications to three stat stores created together in the constructor: lifetime
 * totals, session totals and the current level's totals. Each On method re-raises its event for
 * subscribers and records the value in the matching store. The level lifecycle methods log
 * analytics events: start and restart reset the level totals, while finish folds them into the
 * session and lifetime stores before saving. Access goes through the lazily created Stats
 * singleton.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This class will hold all the gathering of stats
/// Stuff like Player Position information will be held here.
/// </summary>
public class RW_Stats
{
	public RW_Stats()
	{
		GlobalStats = new GlobalStats();
		SessionStats = new PerSessionStats();
		LevelStats = new PerLevelStats();
	}
	
	//event delegates
	public delegate void PlayerDeathHandler(Vector3 position, DeathReason reason);
	public delegate void BoostUsedHandler(Boost boostName, bool paid);
	public delegate void CoinCollectedHandler(int coinValue, int realValue);
	public delegate void PointCollectedHandler(int pointValue, int realValue);
	public delegate void EnemyKilledHandler(string enemyType, DeathReason reason);
	public delegate void ArtifactCollectedHandler(ArtifactId id);
	public delegate void ObjectDestroyedHandler(string name);

	
	
	
	//events
	public event PlayerDeathHandler PlayerDied;
	public event BoostUsedHandler BoostUsed;
	public event CoinCollectedHandler CoinCollected;
	public event PointCollectedHandler PointCollected;
	public event EnemyKilledHandler EnemyKilled;
	public event ArtifactCollectedHandler ArtifactCollected;
	public event ObjectDestroyedHandler ObjectDestroyed;
	
	
	
	
	
	
	/// <summary>
	/// Singleton Property
	/// </summary>
	private static RW_Stats StatsInstance;
	/// <summary>
	/// Created on first access; later calls return the same instance, so all callers share one set
	/// of stat stores.
	/// </summary>
	public static RW_Stats Stats
	{
		get
		{
			if (StatsInstance == null)
				StatsInstance = new RW_Stats();
		
			return StatsInstance;
		}
	}
	
	public GlobalStats GlobalStats { get; private set; }
	public PerSessionStats SessionStats { get; private set; }
	public PerLevelStats LevelStats { get; private set; }
	
	
	public void ResetLevelStats() 
	{
		LevelStats.Reset();
	}
	
	/// <summary>
	/// Logs the level, equipped boost, mode and rank, then clears the per-level totals so the
	/// attempt starts from zero. Rank is level and points joined by a dash, such as "3-120".
	/// </summary>
	public void OnLevelStart(RW_LevelInformation level)
	{
		Dictionary<string, string> flurryDictionary = new Dictionary<string, string>();
		
		flurryDictionary.Add("LevelID", level.InternalName);
		flurryDictionary.Add("EquippedBoost", RW_AppStartup.AppStartup.Settings.EquippedBoost.ToString());
		flurryDictionary.Add("Mode", RW_AppStartup.AppStartup.CurrentLevelMode.ToString());
		
		string rankStr = RW_AppStartup.AppStartup.Settings.RankLevel.ToString() + "-" + RW_AppStartup.AppStartup.Settings.RankPoints.ToString();
		flurryDictionary.Add("Rank", rankStr);
		
		
		RW_FlurryWrapper.LogEventWithParams("Starting Level", flurryDictionary);
		
		// Resets through the singleton rather than this instance; they are the same object when
		// this method is reached via Stats.
		Stats.ResetLevelStats();
	}
	
	public void RewardLevelCoins()
	{
		RW_AppStartup.AppStartup.Settings.AvailableCoins += LevelStats.Coins;//the coins are given per level, all the time.
	}
	
	public void OnLevelRestart(RW_LevelInformation level)
	{
		// Coins from the abandoned attempt are added to the balance before the reset below
		// discards them.
		RewardLevelCoins();
		
		Dictionary<string, string> flurryDictionary = new Dictionary<string, string>();
		
		flurryDictionary.Add("LevelID", level.InternalName);
		
		// Only the horizontal position is logged, and only when a player object exists.
		if(RW_PlayerManager.Player != null)
			flurryDictionary.Add("PlayerPosition", RW_PlayerManager.Player.transform.position.x.ToString());
		
		flurryDictionary.Add("EquippedBoost", RW_AppStartup.AppStartup.Settings.EquippedBoost.ToString());
		flurryDictionary.Add("Mode", RW_AppStartup.AppStartup.CurrentLevelMode.ToString());
		
		string rankStr = RW_AppStartup.AppStartup.Settings.RankLevel.ToString() + "-" + RW_AppStartup.AppStartup.Settings.RankPoints.ToString();
		flurryDictionary.Add("Rank", rankStr);
		
		
		RW_FlurryWrapper.LogEventWithParams("Restarted Level", flurryDictionary);
		
		Stats.ResetLevelStats();
	}
	
	//settings can be in here, because we're always stopping the finished level at the beginning of a new one (or returning to the menu)
	public void OnLevelFinished(RW_LevelInformation level)
	{
		
		// Order matters: the session and lifetime stores read LevelStats before
		// LevelStats.LevelFinished writes settings, and all of this runs before synchronize so the
		// new totals are flushed together. LevelStats is not reset here, so the analytics fields
		// below still describe the finished level.
		SessionStats.LevelFinished(LevelStats);
		GlobalStats.LevelFinished(LevelStats);
		LevelStats.LevelFinished();
		
		//save the info to disk/whatever
		P31Prefs.synchronize();
		

		// One character per artifact in id order; collecting only the first and third gives "101".
		string artifacts = LevelStats.HasCollectedArtifact(ArtifactId.Artifact_1) ? "1" : "0";
		artifacts += LevelStats.HasCollectedArtifact(ArtifactId.Artifact_2) ? "1" : "0";
		artifacts += LevelStats.HasCollectedArtifact(ArtifactId.Artifact_3) ? "1" : "0";
		
		Dictionary<string, string> flurryDictionary = new Dictionary<string, string>();
		
		flurryDictionary.Add("LevelID", level.InternalName);
		flurryDictionary.Add("Num Points", LevelStats.Points.ToString());
		flurryDictionary.Add("Num Coins", LevelStats.Coins.ToString());
		flurryDictionary.Add("CollectedArtifacts", artifacts);
		flurryDictionary.Add("EquippedBoost", RW_AppStartup.AppStartup.Settings.EquippedBoost.ToString());
		flurryDictionary.Add("Mode", RW_AppStartup.AppStartup.CurrentLevelMode.ToString());
		
		string rankStr = RW_AppStartup.AppStartup.Settings.RankLevel.ToString() + "-" + RW_AppStartup.AppStartup.Settings.RankPoints.ToString();
		flurryDictionary.Add("Rank", rankStr);
		
		RW_FlurryWrapper.LogEventWithParams("Finished Level", flurryDictionary);

	}
	
	
	
	/// <summary>
	/// Subscribers are told before the death is recorded, so they read the counters as they stood
	/// before this death.
	/// </summary>
	public void OnPlayerDeath(Vector3 position, DeathReason reason)
	{
		//forward the message on to subscribers
		if(PlayerDied != null)
			PlayerDied(position, reason);
		
		GlobalStats.RecordPlayerDeath(position, reason);
		SessionStats.RecordPlayerDeath(position, reason);
	}
	
	public void OnBoostUsed(Boost boostName, bool paid)
	{
		//forward the message on to subscribers
		if(BoostUsed != null)
			BoostUsed(boostName, paid);
		
		LevelStats.RecordBoostUse(boostName, paid);
	}
	
	/// <summary>
	/// Listeners get both values, but only realCoinValue is added to the level total.
	/// </summary>
	public void OnCoinCollected(int coinValue, int realCoinValue)
	{
		if(CoinCollected != null)
			CoinCollected(coinValue, realCoinValue);
		
		LevelStats.GiveCoins(realCoinValue);
	}
	
	public void OnPointCollected(int pointValue, int realPointValue)
	{
		if(PointCollected != null)
			PointCollected(pointValue, realPointValue);
		
		LevelStats.GivePoints(realPointValue);
	}
	
	public void OnAIDeath(string enemyType, DeathReason reason)
	{
		if(EnemyKilled != null)
			EnemyKilled(enemyType, reason);
		
		LevelStats.RecordKilledEnemy(enemyType);
	}
	
	/// <summary>
	/// Here the flag is set before listeners run, so a handler calling HasCollectedArtifact sees
	/// the artifact as collected.
	/// </summary>
	public void OnArtifactCollected(ArtifactId id)
	{
		LevelStats.CollectArtifact(id);
		
		if(ArtifactCollected != null)
			ArtifactCollected(id);
	}
	
	public void OnDestructibleDestroyed(string name)
	{
		// Recorded before notifying, so handlers reading TotalDestructions include this object.
		LevelStats.RecordObjectDestruction(name);
		
		if(ObjectDestroyed != null)
			ObjectDestroyed(name);
	}
}
