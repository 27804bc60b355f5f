/*
 * Drives the gameplay HUD's screen states and button actions. The pause, death and resurrect paths
 * each switch the HUD, pause and death root objects and set the shared static pause flag on
 * RW_WorldLoad together. Start spawns the challenge UI once under the HUD root and routes its
 * dismissal to the player object. Opening the pause screen adds a full-screen touch exclusion zone
 * to the player and dismissing it removes the zone, so those two calls must stay paired.
 */
using UnityEngine;

/// <summary>
/// Handlers for all the buttons on the HUD and also listens for messages relevant to the display state of the game.
/// </summary>
public class RW_HUDMessages : MonoBehaviour 
{
	#region Variables

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still refers to this instance, so a
	/// newer HUD's reference is not wiped.
	/// </summary>
	public static RW_HUDMessages HUD;

	public GameObject hudRoot;

	public GameObject pauseScreenRoot;

	public GameObject deathScreenRoot;

	public GameObject ChallengeUIRoot;

	public UILabel resurrectButtonLabel;

	public InputZones FullScreenZone;
	#endregion
	
	#region Unity functions
	private void Awake()
	{
		HUD = this;

	}
	
	// Use this for initialization
	public void Start()
	{
		// Create challenge UI in the world so we don't have to do it a bunch of times
		if (RW_ResourceLoader.Instance != null)
		{
			GameObject challengeUI = RW_ResourceLoader.Instance.InstantiateResource("Challenge UI");
			// Goes through the static HUD rather than this, which relies on Awake having run
			// first.
			challengeUI.transform.parent = HUD.hudRoot.transform;
			challengeUI.transform.localPosition = Vector3.zero;	
			challengeUI.transform.localScale = Vector3.one;
			RW_UI_ChallengeWidgetManager widget = challengeUI.GetComponentInChildren<RW_UI_ChallengeWidgetManager>();

			// don't tween in anymore
			widget.EnableButton(true);
			widget.ShouldUpdateWidgets = false;				
			widget.shouldShowProgress = false;	
			// Requires a player to exist at Start; the widget sends the dismiss message to that
			// player's object.
			widget.eventReceiver = RW_PlayerManager.Player.gameObject;
			widget.dismissMessage = "ResetToBasicMovement";
		}
	}
	#endregion
	
	#region Button callbacks
	public void ExecuteBoost(GameObject sender)
	{
		if (RW_PlayerManager.Player == null) return;

		RW_PlayerManager.Player.ExecuteBoost();
	}

	public void ResurrectPlayer(GameObject sender)
	{
		if (RW_PlayerManager.Player == null) return;

		//check viability first
		
		if (RW_PlayerManager.Player.ResurrectPlayer())
		{
			// A successful resurrect reuses the death-dismiss path to restore the HUD and unpause.
			OnDeathDismissed(sender);
		}
	}
	#endregion
	
	#region Display

	public void OnDeathRequested(GameObject sender)
	{
		// The cost number and the coin key code are concatenated into one string.
		resurrectButtonLabel.text = RW_GameData.GameData.BaseResurrectCost + RW_Utility.CoinKeyCode;
		deathScreenRoot.SetActive(true);
		pauseScreenRoot.SetActive(false);
		hudRoot.SetActive(false);
		
		RW_WorldLoad.IsPaused = true;
	}

	public void OnDeathDismissed(GameObject sender)
	{
		deathScreenRoot.SetActive(false);
		pauseScreenRoot.SetActive(false);
		hudRoot.SetActive(true);
		
		RW_WorldLoad.IsPaused = false;
	}

	private void ListLoadedTextures()
	{
		Resources.UnloadUnusedAssets();
		Object[] textures = Resources.FindObjectsOfTypeAll(typeof (Texture));
		string str = string.Empty;
		for (int i = 0; i < textures.Length; ++i)
		{
			if (textures[i].name == string.Empty)
			{
				continue;
			}
			
			
			if (!textures[i].name.StartsWith("d_") && !textures[i].name.Contains("Gizmo"))
			{
				RW_Log.Log(i.ToString() + ". " + textures[i].name);
			}
		}
		
		RW_Log.Log (str);
	}
	
	public void OnPauseRequested(GameObject sender)
	{
		// Pausing is refused while the death screen is up, a tutorial dialog exists, or any
		// challenge widget manager is in the scene.
		if (deathScreenRoot.activeInHierarchy) return;
		
		RW_TutorialDialog Dialog = (RW_TutorialDialog) Object.FindObjectOfType(typeof(RW_TutorialDialog));
		if(Dialog != null) return;
		
		RW_UI_ChallengeWidgetManager challengeManager = (RW_UI_ChallengeWidgetManager) Object.FindObjectOfType(typeof(RW_UI_ChallengeWidgetManager));
		if(challengeManager != null) return;
		
		// NOTE: these are necessary to avoid a conflict with the input zones of the HUD controls
		ToggleFullScreenExclusionZone(true);

		deathScreenRoot.SetActive(false);
		pauseScreenRoot.SetActive(true);
		hudRoot.SetActive(false);
		
		// Every component under the pause screen receives OnRefresh so it can update before it is
		// shown.
		pauseScreenRoot.BroadcastMessage("OnRefresh");
		
		UIButton challengeUIButton = ChallengeUIRoot.GetComponentInChildren<UIButton>();
		if (challengeUIButton != null)
		{
			challengeUIButton.gameObject.SetActive(false);
		}
		
		RW_WorldLoad.IsPaused = true;
	}

	public void OnPauseDismissed(GameObject sender)
	{
		ToggleFullScreenExclusionZone(false);

		deathScreenRoot.SetActive(false);
		pauseScreenRoot.SetActive(false);
		hudRoot.SetActive(true);
		
		RW_WorldLoad.IsPaused = false;
	}

	/// <summary>
	/// Restart this level from the beginning.
	/// </summary>
	public void OnRestartLevel(GameObject sender)
	{
		// The flag is static, so clearing it here keeps the reloaded level from starting frozen.
		RW_WorldLoad.IsPaused = false;
		RW_AppStartup.AppStartup.SwitchLevel(RW_AppStartup.AppStartup.CurrentLevel, RW_AppStartup.AppStartup.CurrentLevelMode, true);
	}

	/// <summary>
	/// Return to the main menu.
	/// </summary>
	public void OnMainMenu(GameObject sender)
	{
		// Level coins are rewarded before the menu is loaded.
		RW_Stats.Stats.RewardLevelCoins();
		RW_AppStartup.AppStartup.SwitchToMainMenu();
	}

	public void OnTakeScreenshot(GameObject sender)
	{
		// The pause screen is hidden before the capture call and reopened after it, while the
		// world stays paused throughout.
		OnPauseDismissed(gameObject);
		RW_WorldLoad.IsPaused = true;
		RW_Sharing.SaveScreenshotToPhotoAlbum();
		OnPauseRequested(gameObject);
		// Releases the hold taken above; the pause screen's own pause keeps the world stopped.
		RW_WorldLoad.IsPaused = false;
	}


	#endregion
	
	#region Messages
	public void OnDestroy()
	{
		// Clears the static pause flag so leaving the scene while paused does not freeze the next
		// one.
		RW_WorldLoad.IsPaused = false;
		
		if (HUD == this)
		{
			HUD = null;
		}
	}
	#endregion
	
	#region Utility
	public void ToggleFullScreenExclusionZone(bool enable)
	{
		// With no player, nothing is added or removed.
		if (RW_PlayerManager.Player != null)
		{
			if (enable)
			{
				RW_PlayerManager.Player.TouchExclusionZones.Add(FullScreenZone);
			}
			else
			{
				RW_PlayerManager.Player.TouchExclusionZones.Remove(FullScreenZone);
			}
		}
	}
	#endregion
	
	public void RecordVideo(GameObject sender)
	{
	}
	
	public void StopRecordingVideo(GameObject sender)
	{
	}
	
	public void ShowLastRecording(GameObject sender)
	{
	}
	
	public void ShowEveryplay(GameObject sender)
	{
	}
}
