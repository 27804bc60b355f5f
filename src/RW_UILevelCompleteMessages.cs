/*
 * Button and callback handlers for the level-complete screen. They return to the main menu,
 * restart the current level in its current mode, and share a screenshot with the level name on
 * Twitter or Facebook. They also open the store and show an alert when a sharing service is
 * unavailable. Start keeps the screen from sleeping.
 */
using UnityEngine;

public class RW_UILevelCompleteMessages : MonoBehaviour
{
    public void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void OnDestroy()
    {
    }

    public void MainMenu(GameObject sender)
    {
        RW_AppStartup.AppStartup.SwitchToMainMenu();
    }
    
    public void Restart(GameObject sender)
    {
        RW_AppStartup.AppStartup.SwitchLevel(
            RW_AppStartup.AppStartup.CurrentLevel,
	        RW_AppStartup.AppStartup.CurrentLevelMode,
            true);
	}

    /// <summary>
    /// TweetBody is a localized format string whose {0} receives the localized level name. This
    /// needs a current level, since CurrentLevel is dereferenced.
    /// </summary>
    public void Tweet(GameObject sender)
    {
        string tweetBody = Localization.Localize("TweetBody");
        string tweetString = string.Format(tweetBody, Localization.Localize(RW_AppStartup.AppStartup.CurrentLevel.VisibleName));
        RW_Sharing.ShareScreenshotOnTwitter(tweetString);
    }

    public void FacebookShare(GameObject sender)
    {
        string facebookBody = Localization.Localize("FacebookBody");
        string shareString = string.Format(facebookBody, Localization.Localize(RW_AppStartup.AppStartup.CurrentLevel.VisibleName));
        RW_Sharing.ShareScreenshotOnFacebook(shareString);
    }

    /// <summary>
    /// The start screen and its data are stored in static fields before the MainMenu broadcast, so
    /// they are in place when it is handled.
    /// </summary>
    public void ShowStore(GameObject sender)
    {
        RW_FlurryWrapper.LogEvent("View Store from Level Complete");
        RW_UI_ScreenManager.startScreen = "Store Screen";
        RW_UI_ScreenManager.ScreenStartData = "Boosts";
        UIRoot.Broadcast("MainMenu", gameObject);
    }

    /// <summary>
    /// Shows a localized error alert with a single OK button.
    /// </summary>
    public void tweetNotAvailable(string message)
    {
        RW_Utility.ShowAlertDialog(Localization.Localize("Error"), Localization.Localize("TwitterNotEnabled"), Localization.Localize("OK"), null);
    }

    public void facebookNotAvailable(string message)
    {
        RW_Utility.ShowAlertDialog(Localization.Localize("Error"), Localization.Localize("FacebookNotEnabled"), Localization.Localize("OK"), null);
    }
}
