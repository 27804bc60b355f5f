/// <summary>
/// Kill-count challenge that zeroes its count again after the base LevelStart subscribes.
/// </summary>
public class RW_ChallengeEnemiesKilledInLevel : RW_ChallengeEnemiesKilled {
    public RW_ChallengeEnemiesKilledInLevel(ChallengeData data) : base(data) {}

    public override void LevelStart() {
        base.LevelStart();
        this.NumEnemiesKilled = 0;
    }
}
