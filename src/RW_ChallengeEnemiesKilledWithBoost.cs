/// <summary>
/// Counts a kill only while the player has the Boost named by a fourth parameter active.
/// RequiredParams returns 4, so the base constructor checks for four parameters.
/// </summary>
public class RW_ChallengeEnemiesKilledWithBoost : RW_ChallengeEnemiesKilled {
    [ChallengeParameter(3, "The specific boost that has to be used to trigger the challenge.")]
    public Boost BoostToTrack = Boost.GroundPound;

    public RW_ChallengeEnemiesKilledWithBoost(ChallengeData data) : base(data) {
        this.BoostToTrack = (Boost) System.Enum.Parse(this.BoostToTrack.GetType(), data.Parameters[3]);
    }

    public override void EnemyKilled(string enemyType, DeathReason reason) {
        if (!BoostApplicator.IsBoostActive(RW_PlayerManager.Player, this.BoostToTrack))
            return;
        base.EnemyKilled(enemyType, reason);
    }

    public override int RequiredParams() {
        return 4;
    }
}
