/*
 * Runs the menu as a set of screens found in the scene. On wake it hides every screen and opens
 * the start screen; later wakes open Level Select. TransitionToScreen starts the outgoing and
 * incoming tweens together and blocks input. Each screen reports back through OnDoneTransitioning,
 * which settles the shared widgets and removes the blocker. A stack of screen names supports going
 * back, with World Select as the target when the stack is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RW_UI_ScreenManager : MonoBehaviour {
    RW_UI_Screen[] allScreens;
    RW_UI_Screen incomingScreen;
    RW_UI_Screen outgoingScreen;
    RW_UI_Screen currentScreen;
	/// <summary>
	/// currentScreen is null from the start of a transition until the incoming screen reports done.
	/// </summary>
	public bool Transitioning { get { return currentScreen == null; } }
    
    /// <summary>
    /// This holds data for the screen being opened and stays set until that screen finishes
    /// arriving.
    /// </summary>
    public static string ScreenStartData;
    
    public GameObject ButtonBar;
    public GameObject PlayerInfoDisplay;
    public GameObject BackButton;
    public GameObject InputBlocker;
	
	public Stack<string> screenStack = new Stack<string>();
	public static string startScreen = "Splash Screen";
	
	public void Awake() {
		RW_AppStartup appStartup = RW_AppStartup.AppStartup;	
		
        if (RW_AppStartup.AppStartup.Settings.AdsEnabled) {  		
			RW_AdNetworks.CacheInterstitial();            
		}
        RW_Log.Log("App Startup:" + appStartup);

	    gameObject.AddComponent<RW_DelayedMessage>();
		gameObject.AddComponent<RW_NewsFetcher>();
        ButtonBar.SetActive(false);
        BackButton.SetActive(false);
        PlayerInfoDisplay.SetActive(false);
        allScreens = FindObjectsOfType(typeof(RW_UI_Screen)) as RW_UI_Screen[];
        
        foreach (RW_UI_Screen screen in allScreens) {
            screen.gameObject.SetActive(false);
        }

        TransitionToScreen(startScreen, ScreenStartData);
		startScreen = "Level Select";
        Screen.sleepTimeout = -2;
    }
    
    RW_UI_Screen FindScreen(string name) {
        foreach (RW_UI_Screen screen in allScreens) {
            if (screen.name == name) {
                return screen;
            }
        }
        
        return null;
    }
	
	void PrintLastScreenStack(string prefix) {
	}
    
    public void TransitionToScreen(string screenName, string screenData=null) {
		TransitionToScreen(screenName, false, screenData);
	}
	
    void TransitionToScreen(string screenName, bool isGoBack, string screenData=null) {
		ScreenStartData = screenData;

        // Shared widgets stay visible during a transition only if they were already showing and
        // the new screen wants them; they are fully applied once it arrives.
        bool buttonBarWasActive = ButtonBar.activeInHierarchy;
        bool backButtonWasActive = BackButton.activeInHierarchy;
        bool playerInfoWasActive = PlayerInfoDisplay.activeInHierarchy;
        
        InputBlocker.SetActive(true);
        
        RW_UI_Screen newScreen = FindScreen(screenName);

        if (newScreen == null) {
            RW_Log.Error("Could not find screen " + screenName);
        }
        
        if (currentScreen != null) {
			// This is where we set the last screen.
            outgoingScreen = currentScreen;
            outgoingScreen.TransitionOff();
			// History is recorded only on forward moves from screens that opt in; going back must
			// not push the screen being left.
			if (currentScreen.UpdatesLastScreenState == true && isGoBack == false) {
				screenStack.Push(currentScreen.name);
			}
        }
		
		// Opening the screen that sits on top of the stack, by any route, removes that entry, so
		// the stack never leads back to the screen now showing.
		if (screenStack.Count > 0 && newScreen.name == screenStack.Peek()) {
			RW_Log.Log("Pop " + newScreen.name);
			screenStack.Pop();
		}
		
		PrintLastScreenStack("Transition");

        newScreen.TransitionOn();
        newScreen.gameObject.BroadcastMessage("TransitioningOn", null, SendMessageOptions.DontRequireReceiver);
        incomingScreen = newScreen;
        
        currentScreen = null;

        ButtonBar.SetActive(newScreen.WantsButtonBar && buttonBarWasActive);
        BackButton.SetActive(newScreen.WantsBackButton && backButtonWasActive);
        PlayerInfoDisplay.SetActive(newScreen.WantsPlayerInfoDisplay && playerInfoWasActive);
    }
    
    public void OnDoneTransitioning(RW_UI_Screen screen) {
        // Reports are matched to the incoming or outgoing side of the transition; a report from
        // any other screen is only logged.
        if (screen == incomingScreen) {
            ButtonBar.SetActive(screen.WantsButtonBar);
            BackButton.SetActive(screen.WantsBackButton);
            PlayerInfoDisplay.SetActive(screen.WantsPlayerInfoDisplay);
            screen.gameObject.BroadcastMessage("TransitionInCompleted", null, SendMessageOptions.DontRequireReceiver);
        
            currentScreen = incomingScreen;
            incomingScreen = null;
            ScreenStartData = null;
            Screen.sleepTimeout = -2;
        } else if (screen == outgoingScreen) {
            screen.gameObject.BroadcastMessage("TransitionOutCompleted", null, SendMessageOptions.DontRequireReceiver);
            outgoingScreen = null;
        } else {
            RW_Log.Warning("Screen (" + screen.name + ") is done transitioning but we dont expect it to be!");
        }
        
        InputBlocker.SetActive(false);
    }
	
	public void ClearBackStack() {
		screenStack.Clear();
	}
	
	/// <summary>
	/// isGoBack is passed so that nothing gets pushed; an empty stack leads to World Select.
	/// </summary>
	public void OnGoBack(GameObject sender) {
	    if (screenStack.Count == 0) {
			PrintLastScreenStack("Go Back Empty");
			TransitionToScreen("World Select", true);
		} else {
			PrintLastScreenStack("Go Back");
	        TransitionToScreen(screenStack.Pop(), true);
		}
	}
	
	public void RequestPlayGame() {
		// The selected world is updated from the last level only when both the UI manager and a
		// last level exist.
		if (RW_UIStateManager.UIManager != null && RW_AppStartup.AppStartup.LastLevel != null) {
			int worldId = RW_AppStartup.AppStartup.LastLevel.WorldId;		
			RW_UIStateManager.SelectedWorld = RW_GameData.GameData.GetWorldInformation(worldId);
		}
		RW_AppStartup.AppStartup.SwitchLevel( RW_UIStateManager.UIManager.SelectedLevel, RW_AppStartup.AppStartup.CurrentLevelMode, false );
	}
	
	/// <summary>
	/// Settings are saved whenever the manager is destroyed, such as when its scene unloads.
	/// </summary>
	public void OnDestroy() {
		RW_AppStartup.AppStartup.Settings.SaveSettings();
	}
}
