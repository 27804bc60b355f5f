/*
 * Keeps a kill total across levels by storing it through SerializedString. RW_ChallengeManager
 * stores that string at level end and hands it back before LevelStart. The base LevelStart zeroes
 * the per-level count, so progress is the saved total plus this level's kills.
 */
using UnityEngine;
using System;

public class RW_ChallengeEnemiesKilledAcrossLevels : RW_ChallengeEnemiesKilled {
    private int SavedNumEnemiesKilled;

    public RW_ChallengeEnemiesKilledAcrossLevels(ChallengeData data) : base(data) {}

    public override string SerializedString {
        get {
            // For example, a saved total of 4 plus 3 kills this level writes
            // "SavedNumEnemiesKilled:7".
            return string.Format("SavedNumEnemiesKilled:{0}", this.NumEnemiesKilled + this.SavedNumEnemiesKilled);
        }
        set {
            if (string.IsNullOrEmpty(value)) {
                this.SavedNumEnemiesKilled = 0;
                return;
            }
            // parts[0] holds the prefix and parts[1] the number; a failed TryParse sets the saved
            // count to 0.
            var parts = value.Split(':');
            // A wrong prefix returns silently; only a failed number parse is logged, and a string
            // without ':' throws on parts[1].
            if (!parts[0].Equals("SavedNumEnemiesKilled") || int.TryParse(parts[1], out this.SavedNumEnemiesKilled))
                return;
            RW_Log.Log("Couldn't get number of kills from serialized data: " + value, null);
        }
    }

    /// <summary>
    /// The inherited handler checks this override, so saved kills count towards completion.
    /// </summary>
    public override bool Completed {
        get {
            return this.NumEnemiesKilled + this.SavedNumEnemiesKilled == this.NumEnemiesRequired;
        }
    }

    public override int CurrentProgress {
        get { return this.NumEnemiesKilled + this.SavedNumEnemiesKilled; }
    }
}
