/*
 * Drives the level-complete screen through coin counting, points and stars, challenges, one dialog
 * per newly seen unlockable, and finally Finished. Awake logs completed challenges, records level
 * stats and settings, gathers unviewed unlockables and works out the rank the player will end on.
 * Start pushes world-wide star and artifact achievement progress. CoinCountComplete (sent by the
 * artifact display) and StarShowComplete advance the stages, and Update opens unlockable dialogs
 * one at a time while none is open. OnDestroy commits the results: it replaces credited
 * challenges, adds artifact coins, stores the final rank and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RW_UI_LevelCompleteManager : MonoBehaviour {
    enum LevelCompleteState
    {
        CountingCoins,
        ShowPointsStars,
        ShowChallenges,
        ShowUnlockUI,
        Finished
    }

    LevelCompleteState State
    {
        get
        {
            return mState;
        }
        set
        {
            mState = value;
        }
    }

    LevelCompleteState mState;

    public GameObject ChallengeWidget;
    public GameObject CenterPanel;
    public GameObject RightPanel;

    /// <summary>
    /// The rank is computed in Awake but written to settings only in OnDestroy.
    /// </summary>
    int FinalRankPoints;
    int FinalRankLevel;

    /// <summary>
    /// Snapshot of the challenges as they stood when the screen opened; only challenges in this
    /// snapshot receive credit on destroy.
    /// </summary>
    List<RW_ChallengeBase> InitialChallenges;

    void Awake()
    {
        RW_AppStartup appStartupInstance = RW_AppStartup.AppStartup;

        var currentLevelInfo = appStartupInstance.CurrentLevel;

        if (RW_ChallengeManager.Instance != null)
        {
            // Copied into a new list so that later changes to CurrentChallenges do not alter the
            // snapshot.
            InitialChallenges = new List<RW_ChallengeBase>(RW_ChallengeManager.Instance.CurrentChallenges);

            //Log all of the completed Challenges
            foreach (var c in InitialChallenges)
            {
                if (c == null)
                {
                    continue;
                }

                //Trigger the challenge and see if it was completed
                if (c.Completed == true)
                {
                    //This challenge was completed.  Log it!
                    var eventParams = new Dictionary<string, string>();
                    eventParams.Add("challenge", c.Text);
                    // The level parameter is added only when a current level exists.
                    if (currentLevelInfo != null) eventParams.Add("level", currentLevelInfo.InternalName);

                    RW_FlurryWrapper.LogEventWithParams("ChallengeRewarded", eventParams);
                }
            }
        }

        if (currentLevelInfo != null)
        {
            RW_Testflight.PassedCheckpoint("Finished - " + currentLevelInfo.VisibleName);

            RW_Stats.Stats.OnLevelFinished(currentLevelInfo);

            // Keeps only the powerups and boosts the player has not viewed yet; this list feeds
            // the unlock dialogs shown later.
            InitialUnlockables = PrepareUnlockables(currentLevelInfo.UnlockItems);
            appStartupInstance.Settings.OnLevelFinished(currentLevelInfo);
        }

        appStartupInstance.Settings.SaveSettings();

        // The final rank starts from the rank level and points in settings as they stand now,
        // after the save above.
        UpdateFinalRank();
    }

    void Start()
    {
        var appStartupInstance = RW_AppStartup.AppStartup;
        var currentLevelInfo = appStartupInstance.CurrentLevel;

        // The state is set before the early return, so the screen always begins in CountingCoins.
        State = LevelCompleteState.CountingCoins;

        float allStar = 0.0f;
        float allArtifacts = 0.0f;

        if (currentLevelInfo == null)
        {
            return;
        }

        var worldLevelInfos = RW_GameData.GameData.GetLevelsForWorld(currentLevelInfo.WorldId);

        foreach (var levelInfo in worldLevelInfos)
        {
            var foundPoints = appStartupInstance.Settings.GetPointsForLevel(levelInfo.InternalName);
            var neededPoints = levelInfo.GetPointsForTier(2);

            // Each level whose saved points reach tier 2 adds 30 divided by the level count, so
            // allStar runs from 0 to 30. For example, 5 levels with 3 qualifying gives 18.
            allStar += (foundPoints >= neededPoints) ? 30.0f/worldLevelInfos.Length : 0.0f;

            bool[] artifacts = 
                RW_AppStartup.AppStartup.Settings.GetArtifactsForLevel(levelInfo.InternalName);
                
            foreach (var hasArtifact in artifacts)
            {
                // Each collected artifact in any level of the world adds 10 divided by the level
                // count.
                allArtifacts += (hasArtifact == true) ? 10.0f/worldLevelInfos.Length : 0.0f;          
            }
        }

        if (RW_Social.Instance != null && currentLevelInfo != null)
        {
            // Both totals are turned into a rounded percentage of 30, so an allStar of 18 gives
            // 60. The achievement id uses the 1-based world number, so WorldId 0 gives
            // "complete.world.1.allstars".
            float starPercent = Mathf.Round(allStar * 100.0f / 30.0f);
            RW_Social.Instance.SetAchievementProgress("complete.world." + 
                (currentLevelInfo.WorldId + 1).ToString () + ".allstars", starPercent);

            float artifactPercent = Mathf.Round(allArtifacts * 100.0f / 30.0f);
            RW_Social.Instance.SetAchievementProgress("complete.world." + 
                (currentLevelInfo.WorldId + 1).ToString () + ".allartifacts", artifactPercent);
        }
    }

    public void Update()
    {
        // Polled every frame. While in ShowUnlockUI, the next unlockable is shown only once no
        // unlock dialog is open, which keeps the dialogs strictly one at a time.
        if ((State == LevelCompleteState.ShowUnlockUI) && (RW_UI_UnlockWidget.CurrentUnlockDialog == null))
        {
            ShowUnlockableUI();
        }
    }

    /// <summary>
    /// Returns only Powerup and Boost entries that settings report as not yet viewed; every other
    /// type is skipped. This method does not mark anything as viewed.
    /// </summary>
    public List<RW_Unlockable> PrepareUnlockables(RW_Unlockable[] unlockables)
    {
        List<RW_Unlockable> unlocked = new List<RW_Unlockable>();

        //Check each unlockable.  The unlockable will be added to the list if this is the first time the player has seen it
        foreach (var unlockable in unlockables)
        {
            switch(unlockable.ItemType)
            {
                case RW_Unlockable.Type.Powerup:
                case RW_Unlockable.Type.Boost:
                {
                    if (RW_AppStartup.AppStartup.Settings.UnlockableViewed(unlockable.Item) == false)
                    {
                        unlocked.Add(unlockable);
                    }
                }
                break;
            }
        }

        return unlocked;
    }

    /// <summary>
    /// The broadcast reaches this object and all its children, so any component with
    /// StartTimedPointsFill starts filling points.
    /// </summary>
    public void CoinCountComplete()
    {
        State = LevelCompleteState.ShowPointsStars;
        
        //Start adding points for the level
        gameObject.BroadcastMessage("StartTimedPointsFill");
    }

    /// <summary>
    /// When no challenge was completed, the challenge widget is skipped and control goes straight
    /// to the unlockables.
    /// </summary>
    public void StarShowComplete()
    {
        State = LevelCompleteState.ShowChallenges;

        //Now we must show the challenges that were completed
        if (RW_ChallengeManager.Instance.AnyChallengesCompleted)
        {
            ChallengeWidget.SetActive(true);
        }
        else
        {
            OnChallengesComplete();
        }

    }

    public void ShowChallengesComplete()
    {
        State = LevelCompleteState.ShowChallenges;
        //Get the challenge widget only (not the complete challenges), and trigger it
        ChallengeWidget.GetComponentInChildren<RW_UI_ChallengeWidgetManager>().Trigger();
    }

    /// <summary>
    /// Coroutine: after 3 seconds it hides the challenge widget and continues with the unlockables.
    /// </summary>
    public IEnumerator ShowChallengeTriggers()
    {
        yield return new WaitForSeconds(3.0f);
        //Finish the challenge complete ui
        ChallengeWidget.SetActive(false);
        OnChallengesComplete();
    }

    /// <summary>
    /// The early return also keeps InitialUnlockables from being read, since Awake fills it only
    /// when a current level exists.
    /// </summary>
    public void OnChallengesComplete()
    {
        if (RW_AppStartup.AppStartup.CurrentLevel == null)
        {
            return;
        }

        if (InitialUnlockables.Count == 0)
        {
            State = LevelCompleteState.Finished;
        }
        else
        {
            ShowUnlockables();
        }
    }
    
    /// <summary>
    /// Only changes the state; Update opens the first dialog on the next frame.
    /// </summary>
    public void ShowUnlockables()
    {
        //Show the next unlocked item screen
        State = LevelCompleteState.ShowUnlockUI;

    }

    List<RW_Unlockable> InitialUnlockables;

    public void ShowUnlockableUI()
    {
        // Takes the entry at the front and removes it, so each unlockable is shown exactly once
        // and in list order.
        if (InitialUnlockables.Count > 0)
        {
            //Show the next unlockable
            var nextUnlock = InitialUnlockables[0];
            InitialUnlockables.Remove(nextUnlock);

            // Update waits until RW_UI_UnlockWidget.CurrentUnlockDialog is null again before
            // calling this for the next entry.
            RW_UI_UnlockWidget.Instantiate(nextUnlock, CenterPanel);
        }
        else
        {
            State = LevelCompleteState.Finished;
        }
    }

    /// <summary>
    /// Adds the rank points of every completed challenge to the stored points, then raises the
    /// level at most once. For example, level 2 needing 100 with 80 stored points plus 50 from
    /// challenges ends at level 3 with 30 points. At the top rank, points keep accumulating.
    /// </summary>
    void UpdateFinalRank()
    {
        FinalRankLevel = RW_AppStartup.AppStartup.Settings.RankLevel;
        FinalRankPoints = RW_AppStartup.AppStartup.Settings.RankPoints;

        foreach (var c in RW_ChallengeManager.Instance.CurrentChallenges)
        {
            if (c == null)
            {
                continue;
            }

            //Trigger the challenge and see if it was completed
            if (c.Completed == true)
            {
                //Get the point addition
                FinalRankPoints += c.RankPoints();
            }
        }

        // The threshold is read from the RankInformation entry at the current level index.
        var neededPoints = RW_GameData.GameData.RankInformation[FinalRankLevel].RankPoints;
        var maxRank = RW_GameData.GameData.RankInformation.Count - 1;
        if ((FinalRankPoints >= neededPoints) && (FinalRankLevel+1 <= maxRank))
        {
            FinalRankLevel++;
            FinalRankPoints -= neededPoints;
        }
    }

    /// <summary>
    /// Replaces each challenge that was in the Awake snapshot and is now completed. They are
    /// collected into a separate list first, so the replacements happen after the enumeration of
    /// CurrentChallenges has finished.
    /// </summary>
    void GiveCreditForUnviewedChallenges()
    {
        if (RW_ChallengeManager.Instance != null)
        {
            var completed = new List<RW_ChallengeBase>();

            foreach (var c in RW_ChallengeManager.Instance.CurrentChallenges)
            {
                if (c == null)
                {
                    continue;
                }

                //Trigger the challenge and see if it was completed
                if ((InitialChallenges.Contains(c) == true) && (c.Completed == true))
                {
                    //This challenge was completed, but not triggered while the player was in the level,
                    //so give them credit for it.
                    completed.Add(c);
                }
            }

            foreach (var c in completed)
            {
                RW_Log.Log ("Giving credit for: " + c.Text, null);
                RW_ChallengeManager.Instance.ReplaceChallenge(c);
            }
        }
    }
    
    /// <summary>
    /// Adds one CoinBonus to the available coins for each of the three artifacts collected in this
    /// run.
    /// </summary>
    void GiveArtifactCoins()
    {
        bool artifact1 = RW_Stats.Stats.LevelStats.HasCollectedArtifact(ArtifactId.Artifact_1);
        if (artifact1 == true)
        {
            RW_AppStartup.AppStartup.Settings.AvailableCoins += RW_Artifact.CoinBonus;
        }

        bool artifact2 = RW_Stats.Stats.LevelStats.HasCollectedArtifact(ArtifactId.Artifact_2);
        if (artifact2 == true)
        {
            RW_AppStartup.AppStartup.Settings.AvailableCoins += RW_Artifact.CoinBonus;
        }

        bool artifact3 = RW_Stats.Stats.LevelStats.HasCollectedArtifact(ArtifactId.Artifact_3);
        if (artifact3 == true)
        {
            RW_AppStartup.AppStartup.Settings.AvailableCoins += RW_Artifact.CoinBonus;
        }
    }

    /// <summary>
    /// Challenges and coins are credited first, then the rank is stored, so everything is written
    /// by a single save.
    /// </summary>
    void OnDestroy()
    {
        GiveCreditForUnviewedChallenges();

        GiveArtifactCoins();

        //Save rank/challenge progression
        RW_AppStartup.AppStartup.Settings.RankLevel = FinalRankLevel;
        RW_AppStartup.AppStartup.Settings.RankPoints = FinalRankPoints;

        RW_AppStartup.AppStartup.Settings.SaveSettings();
    }
}
