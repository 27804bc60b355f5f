/// <summary>
/// Counts only kills whose DeathReason equals a fourth parameter. Enum.Parse turns that parameter
/// into RequiredReason by its case-sensitive name. RequiredParams returns 4, so the base
/// constructor expects four parameters.
/// </summary>
public class RW_ChallengeEnemiesKilledWithReason : RW_ChallengeEnemiesKilled {
    [ChallengeParameter(3, "The death reason required to trigger the challenge.")]
    public DeathReason RequiredReason;

    public RW_ChallengeEnemiesKilledWithReason(ChallengeData data) : base(data) {
        this.RequiredReason = (DeathReason) System.Enum.Parse(this.RequiredReason.GetType(), data.Parameters[3]);
    }

    public override void EnemyKilled(string enemyType, DeathReason reason) {
        if (!this.RequiredReason.Equals(reason))
            return;
        base.EnemyKilled(enemyType, reason);
    }

    public override int RequiredParams() {
        return 4;
    }
}
