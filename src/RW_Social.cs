/*
 * Wraps Unity's Social API for achievements. Initialize creates the shared instance, starts
 * local-user authentication, and turns on Game Center's completion banner on iPhone. Once
 * authentication succeeds on iPhone, the loaded achievements are logged. Progress reports are sent
 * only on iPhone with an authenticated user, and completion is reported as progress 100.
 */
using UnityEngine;
using System;

public class RW_Social
{
    public static RW_Social Instance { get; private set;}

    #region static setup

    // install game center here
    public static void Initialize()
    {
        try
        {
            // Instance is assigned before anything that could throw, so it exists even if
            // authentication fails, and any exception is only logged.
            Instance = new RW_Social();
    
            if (Social.localUser != null)
            {
                Social.localUser.Authenticate(Instance.ProcessAuthentication);
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

                UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            }
        }
        catch(Exception ex)
        {
            RW_Log.Error(ex.ToString());
        }
    }

    #endregion

    #region public properties

    public bool EnabledForPlatform
    {
        get
        {
            return (Application.platform == RuntimePlatform.IPhonePlayer);
        }
    }

    public bool UserAuthenticated
    {
        get
        {
            return ((Social.localUser != null) && Social.localUser.authenticated);
        }
    }

    #endregion

    #region public methods

    public void SetAchievementProgress(string achievementId, float progress)
    {
        // Returns without reporting when not on iPhone or not authenticated. Otherwise the outcome
        // arrives later in the callback and is only logged.
        if (!this.EnabledForPlatform)
        {
            return;
        }

        if (!UserAuthenticated)
        {
            return;
        }

        Social.ReportProgress(achievementId, progress, (result) =>
        {
            if (result)
                RW_Log.Log("Successfully reported progress for " + achievementId);
            else
                RW_Log.Log("Failed to report progress for " + achievementId);  
        });
    }

    public void MarkAchievementCompleted(string achievementId)
    {
        // 100 is the top of ReportProgress's 0 to 100 scale, so this marks the achievement as
        // fully complete.
        this.SetAchievementProgress(achievementId, 100.0f);
    }

    #endregion

    #region private methods

    private void ProcessAuthentication(bool success)
    {
        if (success == true)
        {
            RW_Log.Log("Authenticated, checking achievements " + Social.localUser);

            // if in offline mode will fail here
            if (this.EnabledForPlatform)
                Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
        {
            RW_Log.Log("Failed to authenticate");
        }
    }

    private void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] inAchievements)
    {
        // The achievement array is expected to be non-null, since its Length is read straight
        // away.
        RW_Log.Log("Got " + inAchievements.Length + " achievements");
        if (inAchievements.Length > 0)
        {
            foreach (UnityEngine.SocialPlatforms.IAchievement achievement in inAchievements)
			{
                RW_Log.Log(achievement.ToString());
            }
        }
    }

    #endregion
}
