/*
 * Describes one level as serialized in the game data asset: its names, its world and level IDs,
 * its star-tier score thresholds, its intro movie and the items it unlocks. The two methods turn a
 * score into tier progress and look up a tier's threshold, and both treat a missing or empty tier
 * list as zero.
 */
using System;
using UnityEngine;

/// <summary>
/// A class containing information about a level, stored in the <c>GameData</c> asset
/// loaded by <c>RW_GameData</c>.
/// </summary>
[Serializable]
public class RW_LevelInformation
{
    public string InternalName;
    public string VisibleName;
    public string Description;

    public int WorldId;
    public int LevelId;
    public int[] TierPoints;
    public string IntroMovie;
    public bool MoviePlaysAtEnd;

    public RW_Unlockable[] UnlockItems;
    
    /// <summary>
    /// lastIndex is the number of tiers reached, and lastFillPercent is the progress toward the
    /// next tier. This relies on TierPoints rising in order. Example: with {100, 250, 500}, 175
    /// points gives index 1 and (175 - 100) / 150 = 0.5; 50 points gives index 0 and 0.5; 600
    /// points gives index 3 and 1.0.
    /// </summary>
    public void GetLastFillInfo(int points, out int lastIndex, out float lastFillPercent)
    {
        if (TierPoints == null || TierPoints.Length == 0)
        {
            lastIndex = 0;
            lastFillPercent = 0.0f;
            return;
        }

        int index = 0;
        for (; index < TierPoints.Length; index++)        
        {
            if (points < TierPoints[index])
            {
                break;
            }
        }

        lastIndex = index;
        // Every tier has been reached, so the bar is shown full and there is no next range to
        // divide by.
        if (index == TierPoints.Length)
        {
            lastFillPercent = 1.0f;
        }
        else
        {
            int lastTierScore = index == 0 ? 0 : TierPoints[index - 1];
            int currentTierRange = TierPoints[index] - lastTierScore;
            lastFillPercent = (points - lastTierScore) / (float)currentTierRange;
        }
    }
    
    /// <summary>
    /// Finds the number of points needed for a specific star-tier in the level.
    /// </summary>
    /// <returns>The points for tier.</returns>
    /// <param name="tier">Index of the tier to get points for.</param>
    public int GetPointsForTier(int tier)
    {
        // Returns 0 for a tier past the end instead of throwing.
        if(TierPoints == null || TierPoints.Length == 0 || TierPoints.Length <= tier)
            return 0;
        
        return TierPoints[tier];
    }
}
