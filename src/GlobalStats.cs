/*
 * Keeps lifetime totals across play sessions, each stored in P31Prefs under a string key and read
 * back with a default of 0, so the object itself holds no values. LevelFinished folds one level's
 * PerLevelStats into these totals, including per-enemy kill counters whose keys are built from the
 * enemy type. RecordPlayerDeath logs an analytics event and bumps the death counters. Only
 * RecordPlayerDeath calls P31Prefs.synchronize, so totals added by LevelFinished are flushed by
 * whoever calls it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalStats
{
	//worth being mindful of the order of these, since it is the easiest way to view them in the prefs
	public GlobalStats()
	{
	}
	
	/// <summary>
	/// Every property here reads and writes storage directly, so a compound update such as
	/// LifetimeCoins += 5 is one GetInt followed by one SetInt; a stored 100 becomes 105.
	/// </summary>
	public int LifetimeCoins
	{
		get { return P31Prefs.GetInt("LifetimeCoins", 0); }
		
		set { P31Prefs.SetInt("LifetimeCoins", value); }
	}
	
	public int LifetimePoints
	{
		get { return P31Prefs.GetInt("LifetimePoints", 0); }
		
		set { P31Prefs.SetInt("LifetimePoints", value); }
	}
	
	public int LifetimeDeaths
	{
		get { return P31Prefs.GetInt("LifetimeDeaths", 0); }
		
		set { P31Prefs.SetInt("LifetimeDeaths", value); }
	}
	
	public int LifetimeKills
	{
		get { return P31Prefs.GetInt("LifetimeKills", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills", value); }
	}
	
	public int LifetimeJumps
	{
		get { return P31Prefs.GetInt("LifetimeJumps", 0); }
		
		set { P31Prefs.SetInt("LifetimeJumps", value); }
	}
	
	public int LifetimeDoubleJumps
	{
		get { return P31Prefs.GetInt("LifetimeDoubleJumps", 0); }
		
		set { P31Prefs.SetInt("LifetimeDoubleJumps", value); }
	}
	
	public int LifetimeBoostsUsed
	{
		get { return P31Prefs.GetInt("LifetimeBoostsUsed", 0); }
		
		set { P31Prefs.SetInt("LifetimeBoostsUsed", value); }
	}
	
	public int LifetimeBurtOuts
	{
		get { return P31Prefs.GetInt("LifetimeBurtOuts", 0); }
		
		set { P31Prefs.SetInt("LifetimeBurtOuts", value); }
	}
	
	
	public int LifetimeDestructibles
	{
		get { return P31Prefs.GetInt("LifetimeDestructibles", 0); }
		
		set { P31Prefs.SetInt("LifetimeDestructibles", value); }
	}
	
	
	public int LifetimeLevelsPlayed
	{
		get { return P31Prefs.GetInt("LifetimeLevelsPlayed", 0); }
		
		set { P31Prefs.SetInt("LifetimeLevelsPlayed", value); }
	}
	
	public int LifetimeDeathsToExplodingBarrels
	{
		get { return P31Prefs.GetInt("LifetimeDeathsToExplodingBarrels", 0); }
		
		set { P31Prefs.SetInt("LifetimeDeathsToExplodingBarrels", value); }
	}
	
	public int LifetimeDeathsToSpikeTraps
	{
		get { return P31Prefs.GetInt("LifetimeDeathsToSpikeTraps", 0); }
		
		set { P31Prefs.SetInt("LifetimeDeathsToSpikeTraps", value); }
	}
		
	public int LifetimeDeathsByFalling
	{
		get { return P31Prefs.GetInt("LifetimeDeathsByFalling", 0); }
		
		set { P31Prefs.SetInt("LifetimeDeathsByFalling", value); }
	}
	
	public int LifetimeDeathsByFire
	{
		get { return P31Prefs.GetInt("LifetimeDeathsByFire", 0); }
		
		set { P31Prefs.SetInt("LifetimeDeathsByFire", value); }
	}
	
	
	
	//enemies killed
	
	
	public int LifetimeKills_BabyLeprechaun
	{
		// Per-enemy keys share the "LifetimeKills_" prefix that LevelFinished builds from enemy
		// type names, so these properties read the same entries as that loop whenever the type
		// string matches the suffix.
		get { return P31Prefs.GetInt("LifetimeKills_BabyLeprechaun", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_BabyLeprechaun", value); }
	}
	
	
	public int LifetimeKills_DonkeyManta
	{
		get { return P31Prefs.GetInt("LifetimeKills_DonkeyManta", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_DonkeyManta", value); }
	}
	
	
	public int LifetimeKills_EvilTiki
	{
		get { return P31Prefs.GetInt("LifetimeKills_EvilTiki", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_EvilTiki", value); }
	}
	
	
	public int LifetimeKills_FatFairy
	{
		get { return P31Prefs.GetInt("LifetimeKills_FatFairy", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_FatFairy", value); }
	}
	
	
	public int LifetimeKills_HoverShark
	{
		get { return P31Prefs.GetInt("LifetimeKills_HoverShark", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_HoverShark", value); }
	}
	
	
	public int LifetimeKills_Luchador
	{
		get { return P31Prefs.GetInt("LifetimeKills_Luchador", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_Luchador", value); }
	}
	
	
	public int LifetimeKills_Manimal
	{
		get { return P31Prefs.GetInt("LifetimeKills_Manimal", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_Manimal", value); }
	}
	
	
	public int LifetimeKills_RoboSloth
	{
		get { return P31Prefs.GetInt("LifetimeKills_RoboSloth", 0); }
		
		set { P31Prefs.SetInt("LifetimeKills_RoboSloth", value); }
	}
	
	
	/// <summary>
	/// Adds each level total to its lifetime counterpart and counts one more level played; it must
	/// run before the PerLevelStats object is reset, or every added amount would be zero.
	/// </summary>
	public void LevelFinished(PerLevelStats levelStats)
	{
		LifetimeCoins += levelStats.Coins;
		LifetimePoints += levelStats.Points;
		
		LifetimeKills += levelStats.TotalEnemiesKilled;
		
		LifetimeBoostsUsed += levelStats.TotalBoostsUsed;
		
		LifetimeJumps += levelStats.Jumps;
		LifetimeDoubleJumps += levelStats.DoubleJumps;
		
		LifetimeBurtOuts += levelStats.BurtOuts;
		
		LifetimeDestructibles += levelStats.TotalDestructions;
		
		//add up the individual kill stats
		foreach(KeyValuePair<string,int> pair in levelStats.KilledEnemies)
		{
			// Reads, adds and writes back each enemy type's counter: if a level killed 2 of type
			// "HoverShark" and 5 are stored, 7 is written to "LifetimeKills_HoverShark". Any type
			// string gets a counter, including ones with no matching property above.
			int count = P31Prefs.GetInt("LifetimeKills_" + pair.Key);
			count += pair.Value;
		
			P31Prefs.SetInt("LifetimeKills_" + pair.Key, count);
		}
		
		LifetimeLevelsPlayed++;
	}
	
	public void RecordPlayerDeath(Vector3 position, DeathReason reason)
	{
		Dictionary<string, string> reasonDict = new Dictionary<string, string>();
		reasonDict.Add("reason", reason.ToString());
		// Coordinates are cast to int, which truncates toward zero: a death at (12.7, -3.2) with
		// FallDeath gives "(12,-3)" here and "FallDeath(12,-3)" for position_reason.
		reasonDict.Add("position", string.Format("({0},{1})", (int)position.x, (int)position.y));
		reasonDict.Add("position_reason", string.Format("{0}({1},{2})", reason, (int)position.x, (int)position.y));
		
		// The analytics event name includes the level's internal name, so with no current level
		// nothing is logged, though the counters below still change.
		if(RW_AppStartup.AppStartup.CurrentLevel != null)
			RW_FlurryWrapper.LogEventWithParams("PlayerDeath_" + RW_AppStartup.AppStartup.CurrentLevel.InternalName, reasonDict);
		
		// Reasons not listed here only raise the overall LifetimeDeaths total.
		switch(reason)
		{
			case DeathReason.ExplosionDeath:
				LifetimeDeathsToExplodingBarrels ++;
				break;
			case DeathReason.SpikeTrap:
				LifetimeDeathsToSpikeTraps ++;
				break;
			case DeathReason.FallDeath:
				LifetimeDeathsByFalling ++;
				break;
			case DeathReason.FireDeath:
				LifetimeDeathsByFire ++;
				break;
		}
		
		LifetimeDeaths++;
		
		// Flushes the updated death counters to storage straight away rather than waiting for the
		// level to end.
		P31Prefs.synchronize();
	}
}
