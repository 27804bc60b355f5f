/*
 * Counts enemy kills in a level, optionally only of one enemy type, and reports completion to
 * RW_ChallengeManager. It reports either at the kill that reaches the target or in LevelComplete,
 * depending on ReportAtEndOfLevel. EnemyKilled is public and virtual, so subclasses can filter a
 * kill before passing it to this base count. The death reason is ignored here. LevelStart zeroes
 * the count and subscribes to the stats EnemyKilled event, and each of the other exits
 * unsubscribes.
 */
using UnityEngine;

public class RW_ChallengeEnemiesKilled : RW_ChallengeBase {
    [ChallengeParameter(0, "Whether to report at the end of the level or instantaneously.")]
    public bool ReportAtEndOfLevel;
    [ChallengeParameter(1, "The type of enemy to trigger the challenge, if any.")]
    public string RequiredEnemyType;
    [ChallengeParameter(2, "The number of enemies to kill.")]
    public int NumEnemiesRequired = 10;
    protected int NumEnemiesKilled;

    /// <summary>
    /// The parameter count comes from the virtual RequiredParams, so subclasses that return 4 make
    /// this check expect four. On a mismatch it only logs and leaves the fields at their defaults.
    /// </summary>
    public RW_ChallengeEnemiesKilled(ChallengeData data) {
        if (data.Parameters.Length != this.RequiredParams()) {
            RW_Log.Error(this.GetType().ToString() + " requires " + this.RequiredParams() + " parameters, but was provided with only" + data.Parameters.Length, null);
        } else {
            this.challengeData = data;
            this.ReportAtEndOfLevel = bool.Parse(data.Parameters[0]);
            this.RequiredEnemyType = data.Parameters[1];
            this.NumEnemiesRequired = int.Parse(data.Parameters[2]);
        }
    }

    public ChallengeData challengeData { get; private set; }

    ~RW_ChallengeEnemiesKilled() {
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }

    /// <summary>
    /// A null or empty RequiredEnemyType counts any kill; otherwise the type must match exactly.
    /// </summary>
    public virtual void EnemyKilled(string enemyType, DeathReason reason) {
        if (string.IsNullOrEmpty(this.RequiredEnemyType))
            ++this.NumEnemiesKilled;
        else if (this.RequiredEnemyType.Equals(enemyType))
            ++this.NumEnemiesKilled;
        if (!this.Completed)
            return;
        // Leaving the event at the target stops further kills from pushing the count past
        // NumEnemiesRequired, which Completed compares with ==.
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
        if (this.ReportAtEndOfLevel)
            return;
        RW_ChallengeManager.Instance.ReportChallengeCompleted(this);
    }

    public virtual int RequiredParams() {
        return 3;
    }

    public int RankPoints() {
        return this.challengeData.DifficultyRank;
    }

    public virtual string SerializedString {
        get { return string.Empty; }
        set {}
    }

    public virtual int CurrentProgress {
        get { return this.NumEnemiesKilled; }
    }

    public virtual int MaxProgress {
        get { return this.NumEnemiesRequired; }
    }

    public virtual ChallengeData Data {
        get { return this.challengeData; }
    }

    /// <summary>
    /// This is true only at exactly the target count.
    /// </summary>
    public virtual bool Completed {
        get { return this.NumEnemiesKilled == this.NumEnemiesRequired; }
    }

    public string Text {
        get { return this.challengeData.Description; }
    }

    public virtual void LevelStart() {
        this.NumEnemiesKilled = 0;
        RW_Stats.Stats.EnemyKilled += new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }

    /// <summary>
    /// The unsubscribe comes first so no kill arrives after the level ends.
    /// </summary>
    public virtual void LevelComplete() {
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
        if (!this.ReportAtEndOfLevel || !this.Completed)
            return;
        RW_ChallengeManager.Instance.ReportChallengeCompleted(this);
    }

    public virtual void LevelRestart() {
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }
}
