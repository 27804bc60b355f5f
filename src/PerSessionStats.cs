/*
 * Accumulates session totals: each finished level adds its coins and points and counts one level,
 * and each death increments Deaths.
 */
using UnityEngine;

public class PerSessionStats
{
    public int Coins;
    public int Deaths;
    public int Points;
    public int LevelsPlayed;

    public void LevelFinished(PerLevelStats levelStats)
    {
        LevelsPlayed++;
        this.Coins += levelStats.Coins;
        this.Points += levelStats.Points;
    }

    public void RecordPlayerDeath(Vector3 position, DeathReason reason)
    {
        Deaths++;
    }
}
