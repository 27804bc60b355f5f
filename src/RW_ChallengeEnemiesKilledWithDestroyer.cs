/// <summary>
/// Kill-count challenge that counts kills only while the player has an RW_EffectDestroyer effect.
/// </summary>
public class RW_ChallengeEnemiesKilledWithDestroyer
  : RW_ChallengeEnemiesKilledWithEffectClass<RW_EffectDestroyer> {
    public RW_ChallengeEnemiesKilledWithDestroyer(ChallengeData data) : base(data) {}
}
