/*
 * Keeps one active challenge for each challenge grouping in game data. In the settings,
 * ChallengeStatus[group] is the index of that group's current challenge, and ChallengeProgress
 * holds serialized progress under a "group_status" key. Challenges are built by reflection from
 * the class name in their ChallengeData. LevelStart restores progress before starting each
 * challenge, and LevelComplete stores it before calling each challenge's LevelComplete.
 * ReplaceChallenge advances a group's status and loads the next challenge.
 */
using System;
using UnityEngine;

public class RW_ChallengeManager {
    public RW_ChallengeBase[] CurrentChallenges;

    /// <summary>
    /// The instance is created lazily, and Instantiate replaces it unconditionally, rebuilding
    /// every challenge from the current settings.
    /// </summary>
    private static RW_ChallengeManager _Instance = null;
    public static RW_ChallengeManager Instance {
        get {
            if (_Instance == null) {
                RW_ChallengeManager.Instantiate();
            }
            return RW_ChallengeManager._Instance;
        }
    }

    public static void Instantiate() {
        RW_ChallengeManager._Instance = new RW_ChallengeManager();
    }

    /// <summary>
    /// The array holds one slot per grouping, and a slot is null once its group has no challenges
    /// left.
    /// </summary>
    public RW_ChallengeManager() {
        var numGroups = RW_GameData.GameData.ChallengeGroupings.Count;
        this.CurrentChallenges = new RW_ChallengeBase[numGroups];
        for (var groupIndex = 0; groupIndex < numGroups; groupIndex++) {
            this.CurrentChallenges[groupIndex] = this.GetChallengeForGroup(groupIndex);
        }
    }

    public bool AnyChallengesCompleted
    {
        get {
            for (var index = 0; index < this.CurrentChallenges.Length; ++index) {
                if (this.CurrentChallenges[index] != null && this.CurrentChallenges[index].Completed)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// With 5 challenges in a group, a status of 5 gives null, while a status of 2 loads
    /// Challenges[2] and stamps it with its group and index.
    /// </summary>
    private RW_ChallengeBase GetChallengeForGroup(int groupIndex) {
        var grouping = RW_GameData.GameData.ChallengeGroupings[groupIndex];
        var status = RW_AppStartup.AppStartup.Settings.ChallengeStatus[groupIndex];
        if (status == grouping.Challenges.Count)
            return null;
        var data = grouping.Challenges[status];
        data.ChallengeGrouping = groupIndex;
        data.ChallengeIndex = status;
        object[] args = new object[]{data};
        // If Type.GetType finds no class, CreateInstance throws; the as cast gives null for a type
        // that is not an RW_ChallengeBase.
        var type = Type.GetType(data.ChallengeClass);
        return Activator.CreateInstance(type, args) as RW_ChallengeBase;
    }

    public void ReportChallengeCompleted(RW_ChallengeBase challenge) {
        RW_UI_ChallengeCompleted.Instantiate(challenge);
    }

    /// <summary>
    /// The challenge is matched by reference; if none matches, this logs and returns null without
    /// changing any status.
    /// </summary>
    public RW_ChallengeBase ReplaceChallenge(RW_ChallengeBase challenge) {
        for (var index = 0; index < this.CurrentChallenges.Length; ++index) {
            if (challenge == this.CurrentChallenges[index])
                return this.ReplaceChallengeForGroup(index);
        }
        RW_Log.Log(" No challenge found to replace " + challenge, null);
        return null;
    }

    /// <summary>
    /// The status is raised before the lookup so the next challenge is loaded. When none is left,
    /// groups 0 to 2 mark an achievement and other groups mark none.
    /// </summary>
    private RW_ChallengeBase ReplaceChallengeForGroup(int index) {
        var status = RW_AppStartup.AppStartup.Settings.ChallengeStatus[index];
        RW_AppStartup.AppStartup.Settings.ChallengeStatus[index] = status + 1;
        var nextChallenge = this.GetChallengeForGroup(index);
        if (nextChallenge == null) {
            switch (index) {
            case 0:
                RW_Social.Instance.MarkAchievementCompleted("complete.challenges.group.a");
                break;
            case 1:
                RW_Social.Instance.MarkAchievementCompleted("complete.challenges.group.b");
                break;
            case 2:
                RW_Social.Instance.MarkAchievementCompleted("complete.challenges.group.c");
                break;
            }
        }
        this.CurrentChallenges[index] = nextChallenge;
        return nextChallenge;
    }

    /// <summary>
    /// For group 1 at status 3 the key is "1_3". Progress must be set before LevelStart so the
    /// across-levels challenge has its saved total.
    /// </summary>
    public void LevelStart() {
        for (var index = 0; index < this.CurrentChallenges.Length; ++index) {
            if (this.CurrentChallenges[index] != null) {
                var status = RW_AppStartup.AppStartup.Settings.ChallengeStatus[index];
                var key = string.Format("{0}_{1}", index, status);
                var savedProgress = RW_AppStartup.AppStartup.Settings.ChallengeProgress[key];
                this.CurrentChallenges[index].SerializedString = savedProgress;
                this.CurrentChallenges[index].LevelStart();
            }
        }
    }

    /// <summary>
    /// A completed challenge stores empty progress. Saving happens before the challenge's own
    /// LevelComplete, which may report it.
    /// </summary>
    public void LevelComplete() {
        for (var index = 0; index < this.CurrentChallenges.Length; ++index) {
            if (this.CurrentChallenges[index] != null) {
                var status = RW_AppStartup.AppStartup.Settings.ChallengeStatus[index];
                var key = string.Format("{0}_{1}", index, status);
                if (this.CurrentChallenges[index].Completed)
                    RW_AppStartup.AppStartup.Settings.ChallengeProgress[key] = string.Empty;
                else
                    RW_AppStartup.AppStartup.Settings.ChallengeProgress[key] = this.CurrentChallenges[index].SerializedString;
                this.CurrentChallenges[index].LevelComplete();
            }
        }
    }

    /// <summary>
    /// A restart saves no progress, so the next LevelStart restores what was last stored.
    /// </summary>
    public void LevelRestart() {
        for (var index = 0; index < this.CurrentChallenges.Length; ++index) {
            if (this.CurrentChallenges[index] != null)
                this.CurrentChallenges[index].LevelRestart();
        }
    }
}
