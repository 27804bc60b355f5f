/*
 * Passes for any level in which no enemy of the given type, or no enemy at all when the type is
 * empty, is killed. The first matching kill marks it failed and unsubscribes from the stats event.
 * LevelComplete reports it to RW_ChallengeManager only if no such kill happened. It always reports
 * at level end and saves no progress.
 */
using UnityEngine;

public class RW_ChallengeNoEnemyKilled : RW_ChallengeBase {
    [ChallengeParameter(0, "The type of enemy to trigger the challenge, if any.")]
    public string RequiredEnemyType;

    private bool failedChallenge;

    /// <summary>
    /// This challenge takes a single parameter, the enemy type.
    /// </summary>
    public RW_ChallengeNoEnemyKilled(ChallengeData data) {
        if (data.Parameters.Length != this.RequiredParams()) {
            RW_Log.Error(this.GetType().ToString() + " requires " + this.RequiredParams() + " parameters, but was provided with only" + data.Parameters.Length, null);
        } else {
            this.challengeData = data;
            this.RequiredEnemyType = data.Parameters[0];
        }
    }

    public ChallengeData challengeData { get; private set; }

    ~RW_ChallengeNoEnemyKilled() {
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }

    /// <summary>
    /// A null or empty type fails on any kill; otherwise only an exact match fails.
    /// </summary>
    public virtual void EnemyKilled(string enemyType, DeathReason reason) {
        if (!string.IsNullOrEmpty(this.RequiredEnemyType) && !this.RequiredEnemyType.Equals(enemyType))
            return;
        this.failedChallenge = true;
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }

    public virtual int RequiredParams() {
        return 1;
    }

    public int RankPoints() {
        return this.challengeData.DifficultyRank;
    }

    public virtual string SerializedString {
        get { return string.Empty; }
        set {}
    }

    /// <summary>
    /// This reads 1 until a failing kill and 0 after it, while MaxProgress reads 0.
    /// </summary>
    public virtual int CurrentProgress {
        get { return !this.failedChallenge ? 1 : 0; }
    }

    public virtual int MaxProgress {
        get { return 0; }
    }

    public virtual ChallengeData Data {
        get { return this.challengeData; }
    }

    /// <summary>
    /// This is true from construction until a matching kill, including before any level starts.
    /// </summary>
    public virtual bool Completed {
        get { return !this.failedChallenge; }
    }

    public string Text {
        get { return this.challengeData.Description; }
    }

    /// <summary>
    /// Clearing the flag keeps one failed level from carrying over into the next.
    /// </summary>
    public virtual void LevelStart() {
        this.failedChallenge = false;
        RW_Stats.Stats.EnemyKilled += new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }

    public virtual void LevelComplete() {
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
        if (!this.Completed)
            return;
        RW_ChallengeManager.Instance.ReportChallengeCompleted(this);
    }

    public virtual void LevelRestart() {
        RW_Stats.Stats.EnemyKilled -= new RW_Stats.EnemyKilledHandler(this.EnemyKilled);
    }
}
