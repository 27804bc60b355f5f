/*
 * Keeps the player's saved progress and preferences as properties and methods over P31Prefs keys,
 * with the language kept in PlayerPrefs instead. Construction runs a one-time settings-version
 * migration, then sets the game language from the Android default locale. Level progress is kept
 * per world as a highest-level index, which OnLevelFinished raises and GetHighestUnlockedLevel
 * reads back. A level's unlock items grant powerup and boost ranks, world access or achievements,
 * with a rank of -1 meaning locked. Scores, artifact bit flags, level-mode completions and
 * costumes are stored under keys built from the level or item name, and ResetAllSettings writes
 * them all back to their starting values.
 */
using UnityEngine;
using System;

public class PersistentPlayerSettings
{
    private bool SpamIAPSettings = false;
    public ChallengeGroupingStatus ChallengeStatus;
    public ChallengeProgress ChallengeProgress;
    private static string version = "1.1";
	public static int NumWorlds = 2;
	
	public PersistentPlayerSettings ()
	{
        // A fresh install reads the default "0.0", which never equals the current version, so the
        // migration runs once and later constructions skip it.
        if (!(SettingsVersion.Equals(version)))
        {
            // ads used to be automatically enabled... this flag was used to make sure
            // this value was fixed when it shipped back in 1.0. if ads are enabled now
            // incorrectly (okay if they want to see ads i guess :) let's disable!!
            if (AdsEnabled && SettingsVersion.Contains("1.0"))
            {
                AdsEnabled = false;
            }

            // Storing the current version and flushing it keeps this block from running again on
            // the next launch.
            SettingsVersion = version;
            SaveSettings();
        }

		string locale = null;

		// Asks the Java runtime for the default locale's language code and converts it with
		// RW_Utility into the name that Localization expects.
		using(AndroidJavaClass clazz = new AndroidJavaClass("java.util.Locale"))
		{
			using(AndroidJavaObject locObj = clazz.CallStatic<AndroidJavaObject>("getDefault"))
			{
				string localeName = locObj.Call<string>("getLanguage");
				locale = RW_Utility.LanguageCodeToLanguageName(localeName);
				RW_Log.Log("android language is set to:" + locale);
			}

		}

		
		// A null or empty conversion result falls back to English, the same default the Language
		// getter uses.
		if(string.IsNullOrEmpty(locale))
			locale = "English";
			
		Localization.instance.currentLanguage = locale;
		// Saved to PlayerPrefs rather than P31Prefs, because the Language property reads it back
		// from PlayerPrefs.
		PlayerPrefs.SetString("Language", locale);

        // This diagnostic dump of coins, rank and every boost and powerup rank runs only when the
        // private SpamIAPSettings flag is true.
        if (SpamIAPSettings)
        {
		RW_Log.Log("Player has " + AvailableCoins + " coins.");

        RW_Log.Log("Bookie is " + ((BookieUnlocked) ? "unlocked" : "locked") + ". Multiplier is " + GlobalCoinMultiplier);
		RW_Log.Log("RankLevel: " + RankLevel + " RankPoints: " + RankPoints);
        foreach (Boost b in Enum.GetValues(typeof(Boost)))
		{
            RW_Log.Log("Boost " + b.ToString() + " is at rank " + GetBoostRank(b) + ".");
		}
		
        foreach (PowerupType p in Enum.GetValues(typeof(PowerupType)))
		{
            RW_Log.Log("Powerup " + p.ToString() + " is at rank " + GetPowerupRank(p) + ".");
		}
        }
	}
	
	public string Language
	{
		get
		{
            return PlayerPrefs.GetString("Language", "English");
		}
	}
	
	public string SettingsVersion
	{
        get
        {
            return P31Prefs.GetString("SettingsVersion", "0.0");
        }
        set
        {
            P31Prefs.SetString("SettingsVersion", value);
        }
    }
	public int AvailableCoins
	{
		get
		{
            // New players start with 150 coins, and ResetAllSettings restores the same amount.
            return P31Prefs.GetInt("AvailableCoins", 150);
		}
		set
		{
            P31Prefs.SetInt("AvailableCoins", value);
		}
	}

    public Boost EquippedBoost
	{
		get
		{
            // The enum is stored as its integer value, with GroundPound as the default when
            // nothing is saved.
            return (Boost)P31Prefs.GetInt("BoostEquipped", (int)Boost.GroundPound);
		}
		set
		{
            P31Prefs.SetInt("BoostEquipped", (int)value);
        }
	}
	
	public bool SoundMuted
	{
		get
		{
            // Stored as 1 or 0, and any positive stored value reads as muted.
            return P31Prefs.GetInt("SoundMuted", 0) > 0;
		}
		set
		{
            P31Prefs.SetInt("SoundMuted", value ? 1 : 0);
		}
	}

    public string SelectedPlayer
	{
		get
		{
            return P31Prefs.GetString("SelectedPlayer", "PlayerBurt");
		}
		set
		{
            P31Prefs.SetString("SelectedPlayer", value);
		}
	}

    
    public int RankLevel
    {
        get
        {
            return P31Prefs.GetInt("RankLevel", 0);
        }
        set
        {
            P31Prefs.SetInt("RankLevel", value);
        }
    }

    public int RankPoints
    {
        get
        {
            return P31Prefs.GetInt("RankPoints", 0);
        }
        set
        {
            P31Prefs.SetInt("RankPoints", value);
        }
    }

    public int GlobalCoinMultiplier
    {
        get
        {
            // Coin rewards are doubled once the bookie is unlocked, so the multiplier is 2 when
            // BookieUnlocked is true and 1 otherwise.
            return ((BookieUnlocked) ? 2 : 1);
        }
    }

    public bool TutorialsEnabled
    {
        get
        {
            return P31Prefs.GetBool("TutorialsEnabled", true);
        }
        set
        {
            P31Prefs.SetBool("TutorialsEnabled", value);
        }
    }

    public bool AdsEnabled
    {
        get
        {
            return P31Prefs.GetBool("AdsEnabled", true);
        }
        set
        {
            P31Prefs.SetBool("AdsEnabled", value);
        }
    }
    public bool BookieUnlocked
    {
        get
        {
            // Only a stored value of exactly 1 counts as unlocked, and ResetAllSettings writes 0
            // here.
            return P31Prefs.GetInt("elvetro.burtdestruction.coinmultiplier", 0) == 1;
        }
    }

    #region World and level unlocking

    /// <summary>
    /// For example, world 1 gives "World1_HighestLevel", the key that UnlockLevelsUpToPoint,
    /// GetHighestUnlockedLevel and ResetAllSettings all share.
    /// </summary>
    private string GenerateWorldHighestLevelString(int worldIndex)
    {
        return "World" + worldIndex.ToString() + "_HighestLevel";
    }

    /// <summary>
    /// Stores the index after the finished level as the world's highest unlocked level, then grants
    /// that level's unlock items. For example, finishing LevelId 4 in a five-level world stores 5,
    /// which equals the level count, so GetHighestUnlockedLevel treats that world as complete.
    /// </summary>
    public void OnLevelFinished(RW_LevelInformation levelInfo)
    {
        RW_LevelInformation[] levels =  RW_GameData.GameData.GetLevelsForWorld(levelInfo.WorldId);

        // progression has changed such that unlocking now calculates based on the NEXT level index and not the current... worked for previous existing levels
        // but is a bit inconsistent for new levels as the main menu looks at the HighestLevel pref etc
        int nextLevelIndex = levelInfo.LevelId + 1;
        if (levelInfo.LevelId < levels.Length) 
        {
            UnlockLevelsUpToPoint(levelInfo.WorldId, nextLevelIndex);
            // Passing false means this is earned progress, so achievement items are reported.
            ProvideUnlocksForLevel(levelInfo, false);
        }
    }

    public void OnMoviePlayed(string name)
    {
        // The same "Movie_" key is read by ShouldPlayMovie, where 0 or a missing key means the
        // movie has not been played yet.
        string key = "Movie_" + name;
        P31Prefs.SetInt(key, 1);
        P31Prefs.synchronize();
    }

	/// <summary>
	/// Only raises the stored index and never lowers it. For example, with 3 stored, a call with 2
	/// keeps 3 and a call with 4 stores 4. When the key is missing it reads as 0, so a call with 0
	/// still writes the key, and its presence is what GetHighestUnlockedLevel checks with HasKey.
	/// </summary>
	public void UnlockLevelsUpToPoint(int worldId, int levelId)
	{
		string key = GenerateWorldHighestLevelString(worldId);
		int highestLevel = P31Prefs.GetInt(key, 0);
		if (levelId >= highestLevel)
		{
			P31Prefs.SetInt(key, levelId);
		}
		P31Prefs.synchronize();
	}

    public void SetUnlockableViewed(string itemName)
    {
        P31Prefs.SetInt("Unlockable_" + itemName, 1);
        P31Prefs.synchronize();
    }

    /// <summary>
    /// Returns true only when the stored value is exactly 1, and ResetAllSettings writes 0 for
    /// every level's unlock items.
    /// </summary>
    public bool UnlockableViewed(string itemName)
    {
        return P31Prefs.GetInt("Unlockable_" + itemName) == 1;
    }

	/// <summary>
	/// Grants each unlock item of a level. Pass areBought as true when the unlocks are being
	/// replayed rather than earned, so that achievements are not reported again.
	/// </summary>
	public void ProvideUnlocksForLevel(RW_LevelInformation levelInfo, bool areBought)
	{
		foreach (RW_Unlockable unlockable in levelInfo.UnlockItems)
		{
			switch (unlockable.ItemType)
			{
			case RW_Unlockable.Type.Powerup:
				// The item string must match a PowerupType name exactly, or Enum.Parse throws. A
				// rank of -1 means locked, so setting 0 unlocks the powerup at its base rank and
				// leaves any higher existing rank alone.
				PowerupType powerup = (PowerupType)System.Enum.Parse(typeof(PowerupType), unlockable.Item);
				int powerupRank = this.GetPowerupRank(powerup);
                    if (powerupRank < 0)
                    {
                        this.SetPowerupRank(powerup, (0));
                    }
				break;
			case RW_Unlockable.Type.Boost:
				Boost boost = (Boost)System.Enum.Parse(typeof(Boost), unlockable.Item);
				int boostRank = this.GetBoostRank(boost);
                    if (boostRank < 0)
                    {
                        this.SetBoostRank(boost, (0));
                    }
				break;
			case RW_Unlockable.Type.Costume:
				break;
			case RW_Unlockable.Type.World:
				// The item string is parsed as a world index. Unlocking up to level 0 creates that
				// world's highest-level key without lowering any progress already saved there.
				int worldIndex = int.Parse(unlockable.Item);
                UnlockLevelsUpToPoint(worldIndex, 0);
                break;
                case RW_Unlockable.Type.Achievement:
                    // if it's bought don't update the achievement
                    if (!areBought)
                    {
                        RW_Social.Instance.MarkAchievementCompleted(unlockable.Item);
                    }
                break;
			}
		}
	}

    /// <summary>
    /// Replays the unlocks for every level of the worlds before worldId, plus the levels that the
    /// two-argument GetLevelsForWorld overload returns for levelId - 1 in worldId itself. Passing
    /// true keeps achievements from being reported.
    /// </summary>
    public void ProvideUnlocksUpToPoint(int worldId, int levelId)
    {
        // not the neatest way but we're only looking at first world's first level on title screen so the iterations are low
        for (int i = 0; i <= worldId; ++i)
        {
            RW_LevelInformation[] levels;
            if (i < worldId)
            {
                levels = RW_GameData.GameData.GetLevelsForWorld(i);
            }
            else
            {
                levels = RW_GameData.GameData.GetLevelsForWorld(i, levelId - 1);
            }

            foreach (RW_LevelInformation level in levels)
            {
                ProvideUnlocksForLevel(level, true);
            }
        }
        SaveSettings();
    }

	public void GetHighestUnlockedLevel(out int worldIndex, out int levelIndex)
	{
		// Scans only NumWorlds worlds, and NumWorlds is 2 unless it is changed elsewhere.
		GetHighestUnlockedLevel(NumWorlds, out worldIndex, out levelIndex);
	}

    public bool ShouldPlayMovie(string name)
    {
        string key = "Movie_" + name;
        // Returns true while the movie's flag is 0 or missing, so OnMoviePlayed makes this return
        // false from then on.
        return (P31Prefs.GetInt(key, 0) == 0);
    }

	/// <summary>
	/// Walks the worlds in order, so the highest-numbered world that has a key wins, and the result
	/// is 0, 0 when no world has a key. A stored index at or past the world's level count moves on
	/// to level 0 of the next world. For example, World0 = 5 in a five-level world with World1
	/// missing gives world 1, level 0. If the last scanned world is complete, worldIndex comes out
	/// equal to numWorlds.
	/// </summary>
	public void GetHighestUnlockedLevel(int numWorlds, out int worldIndex, out int levelIndex)
	{
		worldIndex = 0;
		levelIndex = 0;
		
		for(int i = 0; i < numWorlds; ++ i)
		{
			string prefString = GenerateWorldHighestLevelString(i);			
			if(P31Prefs.HasKey(prefString))
			{
				int highestKnownLevelIndex = P31Prefs.GetInt(prefString, 0);
				worldIndex = i;
				levelIndex = highestKnownLevelIndex;
				
				RW_LevelInformation[] levels = RW_GameData.GameData.GetLevelsForWorld(i);
				if(levelIndex >= levels.Length)
				{
					// end of the world
					worldIndex +=1;
					levelIndex = 0;
				}
			}
		}
				
	}
	
	#endregion

    #region powerups and boosts

    public void SetBoostRank(Boost boost, int rank)
    {
        // Ranks are keyed by the enum name alone. A missing key reads as -1 in GetBoostRank, which
        // ProvideUnlocksForLevel treats as locked.
        P31Prefs.SetInt(boost.ToString(), rank);
        P31Prefs.synchronize();
    }

    public int GetBoostRank(Boost boost)
    {
        return P31Prefs.GetInt(boost.ToString(), -1);
    }

    public void SetPowerupRank(PowerupType powerup, int rank)
    {
        P31Prefs.SetInt(powerup.ToString(), rank);
        P31Prefs.synchronize();
    }

    public int GetPowerupRank(PowerupType powerup)
    {
        // Like GetBoostRank, -1 means the powerup is not unlocked yet, and ResetAllSettings writes
        // -1 back for every powerup.
        return P31Prefs.GetInt(powerup.ToString(), -1);
    }

	public int GetBurtoutRank()
	{
        return P31Prefs.GetInt("BurtoutRank", 0);	
	}
	
	public void SetBurtoutRank(int rank)
	{
        P31Prefs.SetInt("BurtoutRank", rank);
        P31Prefs.synchronize();
	}
    #endregion

    #region level scores, etc
    public void UpdatePointsForLevel(string levelName, int points)
    {
        // Keeps only the best score, so a lower or equal score leaves the stored value unchanged.
        // Nothing is flushed here.
        string pointsKey = levelName + "_Points";
        int oldscore = P31Prefs.GetInt(pointsKey, 0);
        if(points > oldscore)
        {
            P31Prefs.SetInt(pointsKey, points);
        }
    }
    public int GetPointsForLevel(string levelName)
    {
        string pointsKey = levelName + "_Points";
        return P31Prefs.GetInt(pointsKey, 0);
    }

    public bool CollectedAllArtifactsForLevel(string levelName)
    {
        // Reads element 0 first, so ArtifactId.ArtifactCount must be at least 1. The result is the
        // AND of all the flags.
        bool[] artifactsCollected = GetArtifactsForLevel(levelName);

        // array of booleans indicating which artifacts found (flags stored as bits in ints)
        
        bool succeeded = artifactsCollected[0];
        for (int i = 1; i < artifactsCollected.Length; ++i)
        {
            succeeded = succeeded && artifactsCollected[i];
        }

        return succeeded;
    }

    public bool[] GetArtifactsForLevel(string levelName)
    {
        string artifactsKey = levelName + "_Artifacts";
        int value = P31Prefs.GetInt(artifactsKey);
        bool[] artifactsCollected = new bool[(int)ArtifactId.ArtifactCount];
        for (int i = 0; i < (int)ArtifactId.ArtifactCount; ++i)
        {
            // Bit i of the stored int marks artifact i. For example, a stored 5 (binary 101) means
            // artifacts 0 and 2 were collected.
            artifactsCollected[i] = ((value & (1 << i)) > 0);
        }
        
        return artifactsCollected;
    }

    public void SetArtifactsForLevel(string levelName, bool[] artifactsCollected)
    {
        int newValue = 0;

        // The previous flags are read first and merged in, so a collected artifact can never be
        // cleared through this method. artifactsCollected needs at least ArtifactCount elements.
        bool[] oldValues = GetArtifactsForLevel(levelName);

        for (int i = 0; i < (int)ArtifactId.ArtifactCount; ++i)
        {
            // OR with existing to ensure the player keeps artifacts
            bool status = oldValues[i] || artifactsCollected[i];
            // stored as bit flags - multiple artifacts stored in one int
            newValue |= ((status) ? 1 : 0) << ((i) & 0x1f);
        }

        string artifactsKey = levelName + "_Artifacts";
        P31Prefs.SetInt(artifactsKey, newValue);
    }

    public void GiveCreditForLevelMode(string levelName, RW_LevelMode mode)
    {
        bool isNormalLevelMode = (mode == RW_LevelMode.Normal);

        if (isNormalLevelMode)
        {
            // don't bother storing anything related to "normal mode" as this data is not needed
            // to enable unlocking related neither do we want to show it off this way in a stats page
            return;
        }

        // Writes 1 under a key such as "<level>_NoShield", and GetBestLevelMode only checks
        // whether that key exists.
        string key = levelName + "_" + mode.ToString();
        P31Prefs.SetInt(key, 1);
    }

    /// <summary>
    /// Checks NoPowerups before NoShield, so a level completed in both modes reports NoPowerups.
    /// Normal is returned when neither key exists, which is the state ResetAllSettings leaves
    /// behind by removing these keys.
    /// </summary>
    public RW_LevelMode GetBestLevelMode(string levelName)
    {
        string noPowerupKey = levelName + "_" + RW_LevelMode.NoPowerups.ToString();
        bool completedWithoutPowerups = P31Prefs.HasKey(noPowerupKey);
        if (completedWithoutPowerups)
        {
            return RW_LevelMode.NoPowerups;
        }
        else
        {
            string noShieldKey = levelName + "_" + RW_LevelMode.NoShield.ToString();
            bool completedWithoutShield = P31Prefs.HasKey(noShieldKey);
            if (completedWithoutShield)
            {
                return RW_LevelMode.NoShield;
            }
            
            // shouldn't need to check against explicit string rep for normal mode
        }

        return RW_LevelMode.Normal;
    }

    #endregion
    #region other unlockables

    public void LockContent(string contentName)
    {
        // The content name is used as the raw key, with 0 meaning locked and 1 meaning unlocked.
        P31Prefs.SetInt(contentName, 0);
        P31Prefs.synchronize();
    }

    public void UnlockContent(string contentName)
    {
        RW_Log.Log("Enabling content " + contentName);
        P31Prefs.SetInt(contentName, 1);
        P31Prefs.synchronize();
    }

    public void AddCoins(int quantity)
    {
        // No bounds are applied, so a negative quantity subtracts and can take the balance below
        // zero.
        AvailableCoins += quantity;
        P31Prefs.synchronize();
    }

    public string[] GetUnlockedCostumes()
    {
        // Costumes are kept as one comma-separated string, and null is returned rather than an
        // empty array when none are stored.
        string unlocks = P31Prefs.GetString("CostumeUnlocks", string.Empty);
        if (string.IsNullOrEmpty(unlocks))
            return null;

        return unlocks.Split(',');
    }

    public void UnlockCostume(string costume)
    {
        // Rejoins the existing list and appends the new name. No duplicate check is made, so
        // unlocking the same costume twice stores it twice.
        string[] costumes = GetUnlockedCostumes();
        if (costumes == null)
        {
            P31Prefs.SetString("CostumeUnlocks", costume);
        }
        else
        {
            string result = string.Join(",", costumes);
            result = result + "," + costume;
            P31Prefs.SetString("CostumeUnlocks", result);
            P31Prefs.synchronize();
        }
    }

    #endregion

    #region general
    public void SaveSettings()
    {
        P31Prefs.synchronize();
    }

    public void ResetAllSettings()
    {
        RankPoints = 0;
        RankLevel = 0;
        // ChallengeStatus must already be assigned and hold at least three slots, because this
        // class never creates it.
        ChallengeStatus[0] = 0;
        ChallengeStatus[1] = 0;
        ChallengeStatus[2] = 0;
        AvailableCoins = 150;
        // shouldn't leave this oddly set to something you don't own
        P31Prefs.SetString("CostumeUnlocks", string.Empty);
        P31Prefs.SetInt("BoostEquipped", (int)(Boost.GroundPound));
        P31Prefs.SetString("SelectedPlayer", "PlayerBurt");

        // this ensures bookie unlock reset - remember P31Prefs removes the need for a game restart and will still holdover ANY in memory settings
        P31Prefs.SetInt("elvetro.burtdestruction.coinmultiplier", 0);
        P31Prefs.SetInt("elvetro.burtdestruction.coinduplicator", 0);

        SetBurtoutRank(0);

        PowerupType[] powerups = Enum.GetValues(typeof(PowerupType)) as PowerupType[];
        foreach(PowerupType powerup in powerups)
        {
            // -1 is the locked rank, so every powerup and boost becomes locked again.
            SetPowerupRank(powerup, -1);
        }

        Boost[] boosts = Enum.GetValues(typeof(Boost)) as Boost[];
        foreach(Boost boost in boosts)
        {
            SetBoostRank(boost, -1);
        }

        // Enum.GetValues returns an array of the enum's own type, so the as-casts give typed
        // arrays rather than null.
        RW_LevelMode[] modes = Enum.GetValues(typeof(RW_LevelMode)) as RW_LevelMode[];

        foreach (RW_LevelInformation level in RW_GameData.GameData.LevelInformation)
        {
            P31Prefs.SetInt(level.InternalName + "_Points", 0);
            P31Prefs.SetInt(level.InternalName + "_Artifacts", 0);

            if(!string.IsNullOrEmpty(level.IntroMovie))
            {
                // A zero flag makes ShouldPlayMovie return true again for this intro movie.
                P31Prefs.SetInt("Movie_" + level.IntroMovie, 0);
            }

            foreach (RW_LevelMode mode in modes)
            {
                if (mode == RW_LevelMode.Normal)
                    continue;

                // Removing the mode keys, rather than zeroing them, matters because
                // GetBestLevelMode tests for the keys with HasKey.
                P31Prefs.removeObjectForKey(level.InternalName + "_" + mode.ToString());
            }

            // reset unlockable viewed states on re-install... otherwise won't see new if they've been scripted
            foreach (RW_Unlockable item in level.UnlockItems)
            {
                P31Prefs.SetInt("Unlockable_" + item.Item, 0);
            }
        }
        
        foreach(RW_WorldInformation world in RW_GameData.GameData.WorldInformation)
        {
            string key = GenerateWorldHighestLevelString(world.WorldId);
            // Removing each world's highest-level key makes GetHighestUnlockedLevel fall back to
            // world 0, level 0.
            P31Prefs.removeObjectForKey(key);	

            if(!string.IsNullOrEmpty(world.IntroMovie))
            {
                P31Prefs.SetInt("Movie_" + world.IntroMovie, 0);
            }
        }
    }

    #endregion
}
