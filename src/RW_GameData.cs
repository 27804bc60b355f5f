/*
 * Provides one shared game-balance asset, loaded from a Resources asset named "GameData", and
 * lookup helpers over its lists of levels, worlds, boosts, powerups and costumes. Most helpers
 * walk the list in order and return the first match, or null when nothing matches. Several helpers
 * read through the static GameData rather than the instance they are called on, so results always
 * come from the Resources-loaded asset. Unlock prices combine the cost tables here with the
 * player's progress from RW_AppStartup settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_GameData : ScriptableObject
{
    static RW_GameData _gameData;
    
    /// <summary>
    /// Loads the asset on first access and caches it; returns null if no RW_GameData asset exists
    /// under that name.
    /// </summary>
    public static RW_GameData GameData
    {
        get
        {
            if (_gameData == null)
            {
                _gameData = Resources.Load("GameData") as RW_GameData;
            }
            return _gameData;
        }
    }
    
    public int BaseResurrectCost;
    /// <summary>
    /// These initializers only give defaults; values saved in the asset replace them when it loads.
    /// </summary>
    public int[] PowerupCosts = new int[] { 0, 50, 100, 150, 200 };
    /// <summary>
    /// Fixed prices for the first few levels past the highest unlocked one; every later level adds
    /// LevelUnlockIncrementalCost on top of the last entry.
    /// </summary>
    public int[] LevelUnlockCosts = new int[] { 1500, 2800, 4000 };
    public int LevelUnlockIncrementalCost = 1000;
    public int WorldUnlockCost = 5000;
    public int CoinBonusPerTier;

    public List<RW_Powerup> Powerups;
    
    public List<RW_LevelInformation> LevelInformation;
    public List<RW_WorldInformation> WorldInformation;

    public List<RW_RankData> RankInformation;
    public BoostInformation BoostInfo;
    public BurtoutInformation BurtoutInfo;

    public List<ChallengeGrouping> ChallengeGroupings;
    public List<RW_Costume> Costumes;
    public List<RW_LoadingScreenInfo> LoadingScreenHints;
    
    public RW_LevelInformation GetLevelInformation(string internalLevelName)
    {
        foreach (RW_LevelInformation levelInfo in LevelInformation)
        {
            if (levelInfo.InternalName == internalLevelName)
            {
                return levelInfo;
            }
        }

        return null;        
    }
    
    public RW_LevelInformation GetLevelInformation(int worldId, int levelId)
    {
        foreach (RW_LevelInformation levelInfo in GameData.LevelInformation)
        {
            if (levelInfo.WorldId == worldId && levelInfo.LevelId == levelId)
            {
                return levelInfo;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Counts how many levels the target lies beyond the highest unlocked level, then prices it
    /// from the table. Example: highest unlocked is world 1, level 2, and the target is world 1,
    /// level 5; this gives 5 - 2 - 1 = 2, which costs 4000. Level 6 gives 3, which costs 4000 +
    /// 1000 × 1 = 5000.
    /// </summary>
    public int GetLevelUnlockCost(int worldId, int levelId)
    {
        int highestUnlockedWorldId;
        int highestUnlockLevelId;
        RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestUnlockedWorldId, out highestUnlockLevelId);
        
        // The -1 makes the level right after the highest unlocked one index 0, the cheapest entry.
        int unlockLevel = levelId - highestUnlockLevelId - 1;
        // For a target in a later world, adds the full level count of every world from the highest
        // unlocked one up to the world before the target. Example: highest is world 1, level 4,
        // world 1 has 5 levels, and the target is world 2, level 1; this gives 1 - 4 - 1 + 5 = 1,
        // which costs 2800.
        for (int currentWorld = highestUnlockedWorldId; currentWorld < worldId; currentWorld++)
        {
            unlockLevel += GameData.GetLevelsForWorld(currentWorld).Length;
        }
        
        if (unlockLevel < LevelUnlockCosts.Length)
        {
            return LevelUnlockCosts[unlockLevel];
        }
        
        int maxCost = LevelUnlockCosts[LevelUnlockCosts.Length - 1];
        return maxCost + (LevelUnlockIncrementalCost * (unlockLevel - LevelUnlockCosts.Length + 1));
    }
    
    public RW_LevelInformation[] GetLevelsForWorld(int worldId)
    {
        List<RW_LevelInformation> levelsInWorld = new List<RW_LevelInformation>();
        for (int i = 0; i < GameData.LevelInformation.Count; ++i)
        {
            RW_LevelInformation info = GameData.LevelInformation[i];
            if (info.WorldId == worldId)
            {
                levelsInWorld.Add(info);
            }
        }
        
        return levelsInWorld.ToArray();
    }
    
    /// <summary>
    /// Returns the levels of a world whose LevelId is at or below levelId, in list order.
    /// </summary>
    public RW_LevelInformation[] GetLevelsForWorld(int worldId, int levelId)
    {
        List<RW_LevelInformation> levelsInWorld = new List<RW_LevelInformation>();
        for (int i = 0; i < GameData.LevelInformation.Count; ++i)
        {
            RW_LevelInformation info = GameData.LevelInformation[i];
            if (info.WorldId == worldId && info.LevelId <= levelId)
            {
                levelsInWorld.Add(info);
            }
        }
        
        return levelsInWorld.ToArray();
    }
    
    public RW_WorldInformation GetWorldInformation(int worldId)
    {
        foreach (RW_WorldInformation worldInfo in GameData.WorldInformation)
        {
            if (worldInfo.WorldId == worldId)
            {
                return worldInfo;
            }
        }
        
        return null;
    }
    
    public BoostInformation.BoostData GetBoostData(Boost boost)
    {
        switch (boost)
        {
            case Boost.EnemyNuke:
                return BoostInfo.EnemyNuke;
            case Boost.MomToss:
                return BoostInfo.MomToss;
            case Boost.HigherJumping:
                return BoostInfo.HigherJumping;
            case Boost.GroundPound:
                return BoostInfo.GroundPound;
            case Boost.ArtifactCompass:
                return BoostInfo.ArtifactCompass;
            default:
                return null;
        }
    }

    /// <summary>
    /// Ranks past the end are logged and clamped to the highest rank. A negative rank returns null.
    /// The upper check runs first.
    /// </summary>
    public BoostInformation.RankData GetBoostData(Boost boost, int rank)
    {
        BoostInformation.BoostData data = GetBoostData(boost);
        
        if (rank >= data.rankData.Length)
        {
            RW_Log.Error("Requesting boost rank outside of bounds!!");
            return data.rankData[data.rankData.Length - 1];
        }

        if (rank < 0)
        {
            return null;
        }
        
        return data.rankData[rank];
    }

    /// <summary>
    /// Clamps ranks past the end to the last entry, as the boost lookup does, after logging an
    /// error.
    /// </summary>
    public BurtoutInformation.RankData GetBurtoutRankData(int rank)
    {
        if (rank >= BurtoutInfo.rankData.Length)
        {
            RW_Log.Error("Requesting Burtout rank outside of bounds!!");
            return BurtoutInfo.rankData[BurtoutInfo.rankData.Length - 1];
        }
        
        return BurtoutInfo.rankData[rank];
    }
    
    /// <summary>
    /// Unlike the other lookups, logs an error before returning null when the type is missing.
    /// </summary>
    public RW_Powerup GetPowerup(PowerupType type)
    {
        foreach (RW_Powerup powerup in Powerups)
        {
            if (powerup.Type == type)
            {
                return powerup;
            }
        }
        
        RW_Log.Error("Could not find perfab for " + type);
        return null;
    }
    
    public RW_Costume GetCostume(string internalName)
    {
        foreach (RW_Costume costume in Costumes)
        {
            if (costume.InternalName == internalName)
            {
                return costume;
            }
        }
        
        return null;
    }
    
    void OnDestroy()
    {
        // On destruction of this instance of GameData, set the static
        // _gameData property to null so GameData is re-fetched on 
        // scene load (this handles hotswapping of the GameData).
        if(GameData == this)
        {
            _gameData = null;
        }
    }
}
