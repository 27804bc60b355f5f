/*
 * Accumulates one level's coins, points, jumps, kills, boost uses, destructions and artifact flags
 * in memory, raising events when coins, points or burt-outs change. Record and Give methods feed
 * it during play, RW_Stats reads the totals at level end, and Reset clears everything for the next
 * attempt. LevelFinished writes coins, points, artifacts and mode credit into the player's
 * persistent settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerLevelStats
{
	//needs to be a struct otherwise adding it again to the dict won't work
	public struct BoostUsage
	{
		public int uses;
		public int paidUses;
		
		public void AddUse(bool paid)
		{
			if(paid)
			{
				paidUses++;
			}
			else
			{
				uses++;
			}
		}
	}
	
	public struct DeathInfo
	{
		public Vector3 position;
		public DeathReason reason;
		
		public DeathInfo(Vector3 pos, DeathReason reas)
		{
			position = pos;
			reason = reas;
		}
	}
	
	//event delegates
	public delegate void CoinCountChangedHandler();
	public event CoinCountChangedHandler CoinCountChanged;
	
	public delegate void PointsChangedHandler();
	public event PointsChangedHandler PointsChanged;
	
	public delegate void BurtoutHandler();
	public event BurtoutHandler BurtedOut;
	
	
	
	private int mCoins = 0;
	public int Coins
	{
		get { return mCoins; }
		set 
		{ 
			mCoins = value; 
			// Raised on every assignment, including Reset setting Coins to 0, so listeners also
			// see the clear.
			if(CoinCountChanged != null)
				CoinCountChanged();
		}
	}
	
	public void GiveCoins(int coins)
	{
		Coins = mCoins + coins;
	}
	
	
	/// <summary>
	/// One flag per artifact, indexed by the ArtifactId value cast to int; the array holds
	/// ArtifactCount entries, so only ids below that count index it.
	/// </summary>
	private bool[] mArtifactsCollected = new bool[(int)ArtifactId.ArtifactCount];
	
	public bool HasCollectedArtifact(ArtifactId id)
	{
		return mArtifactsCollected[(int)id];
	}
	
	public void CollectArtifact(ArtifactId id)
	{
		mArtifactsCollected[(int)id] = true;
	}
	
	
	
	private int mPoints = 0;
	public int Points
	{
		get { return mPoints; }
		set 
		{ 
			mPoints = value; 
			if(PointsChanged != null)
				PointsChanged();
		}
	}
	
	public void GivePoints(int points)
	{
		Points = mPoints + points;
	}
	
	
	
	private Dictionary<string, int> EnemiesKilled = new Dictionary<string, int>();
	
	public void RecordKilledEnemy(string enemyType)
	{
		if(!EnemiesKilled.ContainsKey(enemyType))
			EnemiesKilled.Add(enemyType, 1);
		else
			EnemiesKilled[enemyType]++;
	}
	
	public int TotalEnemiesKilled
	{
		get 
		{
			int count = 0;
			foreach(int x in EnemiesKilled.Values)
				count += x;
			
			return count;
		}
	}
	
	/// <summary>
	/// Returns the live dictionary itself, which GlobalStats enumerates to update its per-enemy
	/// totals.
	/// </summary>
	public Dictionary<string, int> KilledEnemies
	{
		get { return EnemiesKilled; }
	}
	
	
	private Dictionary<Boost, BoostUsage> BoostsUsed = new Dictionary<Boost, BoostUsage>();
	
	public void RecordBoostUse(Boost boostName, bool paid)
	{
		if(!BoostsUsed.ContainsKey(boostName))
		{
			BoostsUsed.Add(boostName, new BoostUsage());
		}
		
		// BoostUsage is a value type, so the lookup yields a copy; writing it back is what stores
		// the incremented count.
		BoostUsage usage = BoostsUsed[boostName];
		usage.AddUse(paid);
		BoostsUsed[boostName] = usage;
	}
	
	public int TotalBoostsUsed
	{
		get
		{
			// Counts paid and unpaid uses together: a boost with uses 2 and paidUses 1 adds 3.
			int count = 0;
			foreach(BoostUsage x in BoostsUsed.Values)
				count += x.uses + x.paidUses;
			
			return count;
		}
	}
	
	public Dictionary<Boost, BoostUsage> BoostUses
	{
		get { return BoostsUsed; }
	}
	
	private Dictionary<string, int> DestructibleObjects = new Dictionary<string, int>();
	
	public void RecordObjectDestruction(string destructibleName)
	{
		if(!DestructibleObjects.ContainsKey(destructibleName))
			DestructibleObjects.Add(destructibleName, 0);
		
		DestructibleObjects[destructibleName]++;
	}
	
	public int TotalDestructions
	{
		get
		{
			int count = 0;
			foreach(int x in DestructibleObjects.Values)
				count += x;
			
			return count;
		}
	}
	
	
	public void Reset()
	{
		Points = 0;
		Coins = 0;
		Jumps = 0;
		DoubleJumps = 0;
		BurtOuts = 0;
		EnemiesKilled.Clear();
		BoostsUsed.Clear();
		DestructibleObjects.Clear();
		
		
		// Artifact flags are cleared only while a level is current; the other counters are cleared
		// regardless.
		if(RW_AppStartup.AppStartup.CurrentLevel != null)
		{
			for(int i=0; i<mArtifactsCollected.Length; i++)
				mArtifactsCollected[i] = false;
		}
	}
	
	public void LevelFinished()
	{
		RW_AppStartup startup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = startup.Settings;
		settings.AvailableCoins += Coins;//the coins are given per level, all the time.

		// Points, artifact flags and mode credit are keyed by the level's internal name, so they
		// are saved only when a level is current, while coins are added to the balance either way.
		if(startup.CurrentLevel != null)
		{
			settings.UpdatePointsForLevel(startup.CurrentLevel.InternalName, Points);
			settings.SetArtifactsForLevel(startup.CurrentLevel.InternalName, mArtifactsCollected);
			settings.GiveCreditForLevelMode(startup.CurrentLevel.InternalName, startup.CurrentLevelMode);
		}
	}
	
	/// <summary>
	/// The setters are private, so these change only through the Give methods below and Reset.
	/// </summary>
	public int Jumps { get; private set; }
	public int DoubleJumps { get; private set; }
	public int BurtOuts { get; private set; }
	
	public void GiveJump()
	{
		Jumps++;
	}
	
	public void GiveDoubleJump()
	{
		DoubleJumps++;
	}
	
	public void GiveBurtOut()
	{
		BurtOuts++;
		
		if(BurtedOut != null)
			BurtedOut();
	}
}
