/*
 * Turns UI button events into screen changes and popup dialogs. Screen requests go through the
 * RW_UI_ScreenManager found on the same GameObject in Awake, and most of them are skipped while it
 * reports Transitioning. Each visit is reported through RW_FlurryWrapper.OnScreenVisited. Popup
 * requests load a dialog resource and parent it under the scene's UICamera, and they share one
 * lastRequestTime, so any popup blocks every other popup for a second.
 */
using UnityEngine;

public class RW_UI_ScreenRequester : MonoBehaviour
{
	RW_UI_ScreenManager screenManager;
	
	/// <summary>
	/// Time.time of the last accepted popup. Because it starts at 0, a popup asked for at Time.time
	/// 0.5 is refused, since 0 + 1.0 &lt; 0.5 is false.
	/// </summary>
	float lastRequestTime = 0; //universal to block spaming screens
	
	public RW_UI_ScreenRequester()
	{
	}

	/// <summary>
	/// True only when strictly more than one second has passed. With lastRequestTime 10.0, a
	/// request at 11.0 is refused and one at 11.01 is accepted.
	/// </summary>
	bool IsAbleToRequestPopup()
	{
		//If its been greater than 1 second
		if(lastRequestTime + 1.0f < Time.time)
			return true;
		
		return false;
	}
	
	void UpdateRequestTime()
	{
		lastRequestTime = Time.time;
	}
	
	/// <summary>
	/// Every request method dereferences screenManager, so they throw when no RW_UI_ScreenManager
	/// sits on this GameObject.
	/// </summary>
	public void Awake()
	{
		screenManager = GetComponent<RW_UI_ScreenManager>();
	}
	
	public void RequestSplashScreen()
	{
		if(screenManager.Transitioning)
			return;
		
		screenManager.TransitionToScreen("Splash Screen");	
		RW_FlurryWrapper.OnScreenVisited("Splash Screen");
	}
	
	public void RequestWorldSelect()
	{		
		if(screenManager.Transitioning)
			return;
		
		screenManager.TransitionToScreen("World Select");	
		RW_FlurryWrapper.OnScreenVisited("World Select");
	}

	/// <summary>
	/// Unlike the other screen requests, this one does not check Transitioning. On mobile it may
	/// first play the intro movie of world -1, and it then switches to World Select either way.
	/// </summary>
	public void RequestSplashWorld()
	{
		// Call the World Select
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			string worldMovie = RW_GameData.GameData.GetWorldInformation(-1).IntroMovie;

			if(!string.IsNullOrEmpty(worldMovie) && RW_AppStartup.AppStartup.Settings.ShouldPlayMovie(worldMovie))
			{
				// Records the movie as played before starting it, so ShouldPlayMovie can see that
				// record on later calls.
				RW_AppStartup.AppStartup.Settings.OnMoviePlayed(worldMovie);

				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				RW_Utility.PlayFullScreenMovie(worldMovie);
			}
		}
		// Return to main screen
		screenManager.TransitionToScreen("World Select");	
		RW_FlurryWrapper.OnScreenVisited("World Select");
	}
	
	public void RequestLevelSelect()
	{		
		if(screenManager.Transitioning)
			return;
		
		screenManager.TransitionToScreen("Level Select");	
		RW_FlurryWrapper.OnScreenVisited("Level Select");
	}
	
	public void RequestLevelInfo()
	{
		if(screenManager.Transitioning)
			return;
		
		screenManager.TransitionToScreen("Level Select");	
		RW_FlurryWrapper.OnScreenVisited("Level Select");
	}
	
	/// <summary>
	/// Switches even while a transition is running. The sender's name, or null when there is no
	/// sender, goes with the analytics event.
	/// </summary>
	public void RequestStore(GameObject sender)
	{
		screenManager.TransitionToScreen("Store Screen");	
		RW_FlurryWrapper.OnScreenVisited("Store", sender != null ? sender.name : null);
	}
	
	public void RequestCoinStore(GameObject sender)
	{
		RW_FlurryWrapper.OnScreenVisited("Store", sender != null ? sender.name : null);
		// Passes "Coins" as extra data with the transition. RW_UI_Store.TransitioningOn switches
		// to the tab named by RW_UI_ScreenManager.ScreenStartData.
		screenManager.TransitionToScreen("Store Screen", "Coins");
	}
	
	//
	// The below screens do not transition, apply a shutter... they simply show a box.
	//
	
	public void OnNewsRequested(GameObject sender)
	{
		// A refused request returns before UpdateRequestTime, so repeated taps don't push the
		// one-second window forward.
		if(!IsAbleToRequestPopup())
			return;
		
		UpdateRequestTime();

		// When this flag is set, an interstitial replaces the custom dialog and no "News - Custom"
		// visit is logged. Both paths still use up the popup window.
		if(RW_NewsFetcher.ShowChartboost)
		{
			RW_AdNetworks.ShowInterstitial("News");
		}
		else
		{
			//OPEN THE NEWS!
			GameObject dialog = RW_ResourceLoader.Instance.InstantiateResource("NewsDialog");
			// The dialog goes under the first UICamera found. Reparenting keeps the world scale,
			// so localScale is reset to one afterwards.
			UICamera cam = FindObjectOfType(typeof(UICamera)) as UICamera;
			
			dialog.transform.parent = cam.transform;
			dialog.transform.localScale = Vector3.one;
			RW_FlurryWrapper.OnScreenVisited("News - Custom");
		}
	}
	
	public void OnStatsRequested(GameObject sender)
	{
		if(!IsAbleToRequestPopup())
			return;
		
		UpdateRequestTime();
		
		GameObject dialog = RW_ResourceLoader.Instance.InstantiateResource("StatsDialog");
		UICamera cam = FindObjectOfType(typeof(UICamera)) as UICamera;
		
		dialog.transform.parent = cam.transform;
		dialog.transform.localScale = Vector3.one;
		RW_FlurryWrapper.OnScreenVisited("Stats");
	}
	
	public void OnInfoRequested(GameObject sender)
	{
		if(!IsAbleToRequestPopup())
			return;
		
		UpdateRequestTime();
		
		GameObject dialog = RW_ResourceLoader.Instance.InstantiateResource("OptionCreditsDialog");
		UICamera cam = FindObjectOfType(typeof(UICamera)) as UICamera;
		
		dialog.transform.parent = cam.transform;
		dialog.transform.localScale = Vector3.one;
		RW_FlurryWrapper.OnScreenVisited("Info");
	}
	
	public void OnMissionsRequested(GameObject sender)
	{
		if(!IsAbleToRequestPopup())
			return;
		
		UpdateRequestTime();
		
		GameObject dialog = RW_ResourceLoader.Instance.InstantiateResource("Mission UI");
		UICamera cam = FindObjectOfType(typeof(UICamera)) as UICamera;
		
		dialog.transform.parent = cam.transform;
		dialog.transform.localScale = Vector3.one;
		RW_FlurryWrapper.OnScreenVisited("Missions");
	}
	
	public void OnMoviesRequested(GameObject sender)
	{
		if(!IsAbleToRequestPopup())
			return;
		
		UpdateRequestTime();
		
		GameObject dialog = RW_ResourceLoader.Instance.InstantiateResource("Movie Dialog");
		UICamera cam = FindObjectOfType(typeof(UICamera)) as UICamera;
		
		dialog.transform.parent = cam.transform;
		dialog.transform.localScale = Vector3.one;
		RW_FlurryWrapper.OnScreenVisited("Movies");
	}
	
	//Android Exclusive
	public void OnAndroidQuit(GameObject sender)
	{
		RW_Log.Log("Quiting");
		
		Application.Quit();
	}
}
