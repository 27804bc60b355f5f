using System.Collections;
using UnityEngine;

/// <summary>
/// The program's start: sits on the start scene's object and survives scene loads. It holds the
/// saved settings and the level being played, and switches between the menus and the levels
/// through the loading screen.
/// </summary>
public class RW_AppStartup : MonoBehaviour
{
	public static RW_AppStartup AppStartup { get; private set; }

	public PersistentPlayerSettings Settings { get; private set; }
	/// <summary>
	/// The level being played; null in the menus.
	/// </summary>
	public RW_LevelInformation CurrentLevel { get; private set; }
	/// <summary>
	/// The level played before returning to the main menu.
	/// </summary>
	public RW_LevelInformation LastLevel { get; private set; }
	public RW_LevelMode CurrentLevelMode { get; set; }

	void Awake()
	{
		if (AppStartup != null && AppStartup != this)
		{
			Destroy(gameObject);
			return;
		}
		AppStartup = this;
		DontDestroyOnLoad(gameObject);
		Settings = new PersistentPlayerSettings();
		// The saved mute holds from the start, as RW_HUDSoundToggle sets it.
		AudioListener.pause = Settings.SoundMuted;
		AudioListener.volume = Settings.SoundMuted ? 0 : 1;
		// A level scene started on its own is the level being played.
		CurrentLevel = RW_GameData.GameData.GetLevelInformation(Application.loadedLevelName);
		RW_Social.Initialize();
		RW_AdNetworks.RegisterNetworks();
	}

	void Start()
	{
		RW_UI_LoadingScreen.LoadLevel("MainUI");
	}

	public void SwitchLevel(RW_LevelInformation level, RW_LevelMode mode, bool restart)
	{
		CancelInvoke("OpenLevelComplete");
		CurrentLevelMode = mode;
		// Set first: the level stats clear the artifact flags only inside a level.
		CurrentLevel = level;
		// The level-complete screen has banked the level's coins already, and pays the artifact
		// bonus from the level's stats as it closes: the new level's stats start after that.
		if (Application.loadedLevelName == "LevelComplete")
		{
			StartCoroutine(StartLevelStatsOnceClosed());
		}
		else if (restart)
		{
			RW_Stats.Stats.OnLevelRestart(level);
			RW_ChallengeManager.Instance.LevelRestart();
		}
		else
		{
			RW_Stats.Stats.OnLevelStart(level);
		}
		RW_UI_LoadingScreen.LoadLevel(level.InternalName, level.MoviePlaysAtEnd ? "" : level.IntroMovie);
	}

	IEnumerator StartLevelStatsOnceClosed()
	{
		while (Application.loadedLevelName == "LevelComplete")
		{
			yield return null;
		}
		RW_Stats.Stats.OnLevelStart(CurrentLevel);
	}

	/// <summary>
	/// The level's end, when the finale's statue falls: the player stops in the end idle, the
	/// missions save their progress and report, and once the idle has played the level-complete
	/// screen opens, after the level's movie when that plays at the end.
	/// </summary>
	public void SwitchToLevelComplete()
	{
		if (IsInvoking("OpenLevelComplete"))
		{
			return;
		}
		RW_Player_Movement_Idle idle = new RW_Player_Movement_Idle { IsEndGame = true, ResetAfterDelay = false };
		RW_PlayerManager.Player.nextMovement = idle;
		RW_ChallengeManager.Instance.LevelComplete();
		Invoke("OpenLevelComplete", idle.ResetDelay);
	}

	void OpenLevelComplete()
	{
		RW_UI_LoadingScreen.LoadLevel("LevelComplete", CurrentLevel.MoviePlaysAtEnd ? CurrentLevel.IntroMovie : "");
	}

	public void SwitchToMainMenu()
	{
		CancelInvoke("OpenLevelComplete");
		// Leaving a level stops its missions counting (the level's end has done so already).
		RW_ChallengeManager.Instance.LevelRestart();
		LastLevel = CurrentLevel;
		CurrentLevel = null;
		RW_UI_LoadingScreen.LoadLevel("MainUI");
	}
}
