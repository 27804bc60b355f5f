/*
 * Shows whether one movie is unlocked and plays it on request. Awake works out the lock state once
 * from the highest unlocked world and level, and turns on either the locked or the play indicator.
 * OnWatchMovie then shows an alert when locked, plays full screen on iPhone or Android, and on any
 * other platform only logs.
 */
using UnityEngine;

public class RW_UI_MovieWidget : MonoBehaviour
{
	
    public GameObject LockedIndicator;
    public GameObject PlayIndicator;
    public string MovieFile;
	
    #region Locked/Unlocked logic
	
	/// <summary>
	/// Set once in Awake; progress made later does not change it while this widget exists.
	/// </summary>
	private bool IsLocked;

    public void Awake()
    {
		IsLocked = GetIsLocked();
		
		if(IsLocked)
        {
            LockedIndicator.SetActive(true);
            PlayIndicator.SetActive(false);
        }
        else
        {
            LockedIndicator.SetActive(false);
            PlayIndicator.SetActive(true);
        }
    }
	
	private bool GetIsLocked()
	{
        int highestWorld, highestLevel;
        RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestWorld, out highestLevel);
		
		foreach(RW_WorldInformation world in RW_GameData.GameData.WorldInformation)
		{
			// A world's intro movie unlocks once that world is reached or passed.
			if(world.IntroMovie == MovieFile && world.WorldId <= highestWorld)
			{
				return false;
			}
			
			RW_LevelInformation[] levels = RW_GameData.GameData.GetLevelsForWorld(world.WorldId);
			foreach(RW_LevelInformation level in levels)
			{
				if(level.IntroMovie == MovieFile)
				{
					if(world.WorldId == highestWorld)
					{
						// A movie played at the end of a level needs the next level unlocked:
						// LevelId 3 needs highestLevel 4 or more, while a start movie needs only
						// level 3.
						if(level.MoviePlaysAtEnd)
						{
							if(level.LevelId+1 <= highestLevel)
							{
								return false;	
							}
						}
						else if(level.LevelId <= highestLevel)
						{
							return false;
						}
					}
					else if(highestWorld > world.WorldId)
					{
						// Level movies of any world before the highest unlocked one are open
						// whatever the level.
						return false;
					}
				}
			}
		}
		
		// The movie belongs to no world or level the player has reached yet.
		return true;
	}

    #endregion

    public void OnWatchMovie()
    {
		if(IsLocked)
		{
			string title = Localization.Localize("Movie Locked");
			string message = Localization.Localize("Movie is currently locked.");
			RW_Utility.ShowAlertDialog(title, message, Localization.Localize("OK"), null, null);
		}		
        else if((Application.platform == RuntimePlatform.IPhonePlayer) ||
                (Application.platform == RuntimePlatform.Android))
        {
            // An empty MovieFile does nothing, even when unlocked.
            if(!string.IsNullOrEmpty(MovieFile))
            {
                RW_Log.Log("Playing movie: " + MovieFile);

                // The play is recorded in settings before playback starts.
                RW_AppStartup.AppStartup.Settings.OnMoviePlayed(MovieFile);

                // Keeps the screen from sleeping during playback; nothing here restores the
                // timeout.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                RW_Utility.PlayFullScreenMovie(MovieFile);
            }
        }
        else
        {
            RW_Log.Log("Would have played: " + MovieFile);
        }
    }
}
