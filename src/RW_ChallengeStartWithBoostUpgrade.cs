/// <summary>
/// Marks a challenge done once the saved rank of one boost reaches RankRequired. The boost is
/// parsed from Parameters[1] by enum name, and Enum.Parse throws if the name matches no member.
/// CurrentProgress reports that rank.
/// </summary>
public class RW_ChallengeStartWithBoostUpgrade : RW_ChallengeStartWithUpgrade {
    [ChallengeParameterAttribute(1, "Powerup to upgrade")]
    public Boost BoostToTrack;

    public RW_ChallengeStartWithBoostUpgrade(ChallengeData data) : base(data) {

        BoostToTrack = (Boost)System.Enum.Parse(BoostToTrack.GetType(), data.Parameters[1]);
    }

    public override int RequiredParams() {
        return 2;
    }

    public override bool Completed {
        get {
            return RW_AppStartup.AppStartup.Settings.GetBoostRank(BoostToTrack) >= RankRequired;
        }
    }

    public override int CurrentProgress {
        get {
            return RW_AppStartup.AppStartup.Settings.GetBoostRank(BoostToTrack);
        }
    }
}
