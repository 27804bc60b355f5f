/*
 * Backs the stats popup. Closing it destroys its own GameObject, and its buttons open Unity's
 * Social leaderboard and achievements views. For achievements, the local user is signed in first
 * when needed, and a localized alert appears if that fails or no local user exists.
 */
using UnityEngine;

public class RW_UI_StatsDialog : MonoBehaviour
{
	public void OnClose(GameObject sender)
	{
		GameObject.Destroy(this.gameObject);
	}
	
	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
	
	public void ShowAchievements()
	{
		if(Social.localUser != null)
		{
			if(Social.localUser.authenticated)
			{
				Social.ShowAchievementsUI();
			}
			else
			{
				// Authentication completes later through this callback, which shows achievements
				// on success or the same alert as below on failure.
				Social.localUser.Authenticate((bool success) => {
					if(success)
						Social.ShowAchievementsUI();
					else
						RW_Utility.ShowAlertDialog(Localization.Localize("Game Center not Available"), Localization.Localize("Game Center is not available, please go to the Game Center app and Sign In."), Localization.Localize("OK"));
				});	
			}
		}
		else
		{
			RW_Utility.ShowAlertDialog(Localization.Localize("Game Center not Available"), Localization.Localize("Game Center is not available, please go to the Game Center app and Sign In."), Localization.Localize("OK"));
		}
	}
}
