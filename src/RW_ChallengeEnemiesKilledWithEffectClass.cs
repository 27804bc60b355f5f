/// <summary>
/// Counts a kill only while RW_PlayerManager reports a game effect of type T on the player. It
/// keeps the base three parameters.
/// </summary>
public class RW_ChallengeEnemiesKilledWithEffectClass<T> : RW_ChallengeEnemiesKilled
  where T : RW_EffectBase {
    public RW_ChallengeEnemiesKilledWithEffectClass(ChallengeData data) : base(data) {}

    public override void EnemyKilled(string enemyType, DeathReason reason) {
        if (!RW_PlayerManager.HasGameEffect<T>())
            return;
        base.EnemyKilled(enemyType, reason);
    }

    public override int RequiredParams() {
        return 3;
    }
}
