/*
 * Handles the world buttons on the world-select screen. World 1 is always selectable; World 2
 * needs a highest unlocked world of at least 1, or else a locked dialog opens instead.
 * SetSelectedWorld stores the choice in the static RW_UIStateManager.SelectedWorld. On iPhone or
 * Android it plays the world's intro movie if settings say it should, then broadcasts
 * RequestLevelInfo to the UI.
 */
using UnityEngine;

public class RW_UI_WorldSelect : MonoBehaviour
{
    public GameObject DraggableObjectPrefab;
    public GameObject DraggableGrid;
    public UIDraggablePanel DraggablePanel;
	
	void Awake()	
	{
		// Asks the Android plugin for a review prompt each time this screen wakes; the numbers are
		// passed as they stand.
		EtceteraAndroid.askForReview(4, 1, 48, "Rate the Game", "We love to read your review of Burt Destruction! Would you like to rate the game?", false);
	}

    public void OnWorld1Selected ( GameObject sender )
    {
		// World ids start at 0, so index 0 is the first world.
		SetSelectedWorld(RW_GameData.GameData.GetWorldInformation(0));
    }

    public void OnWorld2Selected(GameObject sender)
    {
        int highestUnlockedWorld, highestUnlockedLevel;
        RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestUnlockedWorld, out highestUnlockedLevel);

        // Id 1 is the second world, so a highest world of 0 means it is still locked.
        if (highestUnlockedWorld < 1)
        {
            GameObject lockedDialog = RW_ResourceLoader.Instance.InstantiateResource("LevelLockedDialog");
            UICamera camera = FindObjectOfType(typeof(UICamera)) as UICamera;
            // The dialog is parented under the UI camera with scale reset to one, so it shows at
            // UI scale.
            lockedDialog.transform.parent = camera.transform;
            lockedDialog.transform.localScale = Vector3.one;

            RW_UI_LevelLocked locked = lockedDialog.GetComponent<RW_UI_LevelLocked>();
            locked.WorldId = 1;
            locked.LevelId = 0;
            locked.WorldUnlock = true;
            // The dialog gets the clicked sender and the message name OnWorldUnlocked as its
            // notification target.
            locked.NotificationObject = sender;
            locked.NotificationMessage = "OnWorldUnlocked";
        }
        else
        {
			SetSelectedWorld(RW_GameData.GameData.GetWorldInformation(1));
        }
    }

    private void DebugLoadTestLevel ()
    {
        Application.LoadLevel("BurtCaptureScene");
    }

	private void SetSelectedWorld(object worldInfo)
	{
		RW_UIStateManager.SelectedWorld = worldInfo as RW_WorldInformation;
		if((Application.platform == RuntimePlatform.IPhonePlayer) ||
		   (Application.platform == RuntimePlatform.Android))
		{
			string introMovie = RW_UIStateManager.SelectedWorld.IntroMovie;
			if(!string.IsNullOrEmpty(introMovie)  && RW_AppStartup.AppStartup.Settings.ShouldPlayMovie(introMovie))
			{
				// The static flag on RW_UI_LevelSelect records that a movie was shown during this
				// transition.
				RW_UI_LevelSelect.ShowedMovieThisTransition = true;
				RW_AppStartup.AppStartup.Settings.OnMoviePlayed(introMovie);
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				RW_Utility.PlayFullScreenMovie(introMovie);
			}
		}
		
		// The broadcast runs on every platform, after any movie has been started.
		UIRoot.Broadcast("RequestLevelInfo");
	}
}
