/// <summary>
/// Marks a challenge done once the saved rank of one powerup type reaches RankRequired. The type is
/// parsed from Parameters[1] by enum name, and Enum.Parse throws on an unknown name.
/// CurrentProgress reports that rank.
/// </summary>
public class RW_ChallengeStartWithPowerupUpgrade : RW_ChallengeStartWithUpgrade {
    [ChallengeParameterAttribute(1, "Powerup to upgrade")]
    public PowerupType Powerup;

    public RW_ChallengeStartWithPowerupUpgrade(ChallengeData data) : base(data) {

        Powerup = (PowerupType) System.Enum.Parse(Powerup.GetType(), data.Parameters[1]);
    }

    public override int RequiredParams() {
        return 2;
    }

    public override bool Completed {
        get {
            return (RW_AppStartup.AppStartup.Settings.GetPowerupRank(Powerup) >= RankRequired);
        }
    }

    public override int CurrentProgress {
        get {
            return RW_AppStartup.AppStartup.Settings.GetPowerupRank(Powerup);
        }
    }
}
