/*
 * Counts destroyed objects during a level, either all of them or only those whose name equals a
 * given destructible type, and reports the challenge to RW_ChallengeManager once the count reaches
 * the target. The three string parameters from ChallengeData are parsed in the constructor.
 * LevelStart zeroes the count and subscribes ObjectDestroyed to the stats event. The handler,
 * LevelComplete, LevelRestart and the finalizer each unsubscribe it. Reporting happens inside the
 * handler, or in LevelComplete when ReportAtEndOfLevel is set.
 */
using UnityEngine;

public class RW_ChallengeDestructibles : RW_ChallengeBase {
    [ChallengeParameter(0, "Whether to report at the end of the level or instantaneously.")]
    public bool ReportAtEndOfLevel;
    [ChallengeParameter(1, "The type of destructible to trigger the challenge, if any.")]
    public string RequiredDestructibleType;
    [ChallengeParameter(2, "The amount of destructibles to trigger the challenge.")]
    public int NumDestructiblesRequired = 10;
    protected int NumObjectsDestroyed;

    /// <summary>
    /// On a count mismatch this only logs, leaving challengeData unset and the fields at their
    /// initial values; bool.Parse and int.Parse throw on malformed strings.
    /// </summary>
    public RW_ChallengeDestructibles(ChallengeData data) {
        if (data.Parameters.Length != this.RequiredParams()) {
            RW_Log.Error(this.GetType().ToString() + " requires " + this.RequiredParams() + " parameters, but was provided with only" + data.Parameters.Length, null);
        } else {
            this.challengeData = data;
            this.ReportAtEndOfLevel = bool.Parse(data.Parameters[0]);
            this.RequiredDestructibleType = data.Parameters[1];
            this.NumDestructiblesRequired = int.Parse(data.Parameters[2]);
        }
    }

    public ChallengeData challengeData { get; private set; }

    ~RW_ChallengeDestructibles() {
        RW_Stats.Stats.ObjectDestroyed -= new RW_Stats.ObjectDestroyedHandler(this.ObjectDestroyed);
    }

    /// <summary>
    /// A null or empty type counts every destroyed object; otherwise only an exact, case-sensitive
    /// name match counts.
    /// </summary>
    private void ObjectDestroyed(string name) {
        if (string.IsNullOrEmpty(this.RequiredDestructibleType))
            ++this.NumObjectsDestroyed;
        else if (this.RequiredDestructibleType.Equals(name))
            ++this.NumObjectsDestroyed;
        if (!this.Completed)
            return;
        // Unsubscribing here keeps the count at exactly the target, which Completed needs because
        // it tests equality: an eleventh destroy against a target of 10 would make it false again.
        RW_Stats.Stats.ObjectDestroyed -= new RW_Stats.ObjectDestroyedHandler(this.ObjectDestroyed);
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
        get { return this.NumObjectsDestroyed; }
    }

    public virtual int MaxProgress {
        get { return this.NumDestructiblesRequired; }
    }

    public virtual ChallengeData Data {
        get { return this.challengeData; }
    }

    public virtual bool Completed {
        get { return this.NumObjectsDestroyed == this.NumDestructiblesRequired; }
    }

    public string Text {
        get { return this.challengeData.Description; }
    }

    /// <summary>
    /// The count restarts at zero each level because SerializedString saves nothing.
    /// </summary>
    public virtual void LevelStart() {
        this.NumObjectsDestroyed = 0;
        RW_Stats.Stats.ObjectDestroyed += new RW_Stats.ObjectDestroyedHandler(this.ObjectDestroyed);
    }

    /// <summary>
    /// Instant-mode challenges were already reported by the handler, so this reports only
    /// end-of-level ones that reached the target.
    /// </summary>
    public virtual void LevelComplete() {
        RW_Stats.Stats.ObjectDestroyed -= new RW_Stats.ObjectDestroyedHandler(this.ObjectDestroyed);
        if (!this.ReportAtEndOfLevel || !this.Completed)
            return;
        RW_ChallengeManager.Instance.ReportChallengeCompleted(this);
    }

    public virtual void LevelRestart() {
        RW_Stats.Stats.ObjectDestroyed -= new RW_Stats.ObjectDestroyedHandler(this.ObjectDestroyed);
    }
}
