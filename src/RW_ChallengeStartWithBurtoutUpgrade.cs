/// <summary>
/// Marks a challenge done once the saved burtout rank reaches RankRequired, with CurrentProgress
/// reporting that rank. It adds no parameter of its own.
/// </summary>
public class RW_ChallengeStartWithBurtoutUpgrade : RW_ChallengeStartWithUpgrade {
    public RW_ChallengeStartWithBurtoutUpgrade(ChallengeData data) : base(data) {
    }

    public override bool Completed {
        get {
            return (RW_AppStartup.AppStartup.Settings.GetBurtoutRank() >= RankRequired);
        }
    }

    public override int CurrentProgress {
        get {
            return RW_AppStartup.AppStartup.Settings.GetBurtoutRank();
        }
    }
}
