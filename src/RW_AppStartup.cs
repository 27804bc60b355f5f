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
		RW_Social.Initialize();
		RW_AdNetworks.RegisterNetworks();
	}

	void Start()
	{
		RW_UI_LoadingScreen.LoadLevel("MainUI");
	}

	public void SwitchLevel(RW_LevelInformation level, RW_LevelMode mode, bool restart)
	{
		CurrentLevelMode = mode;
		if (restart)
		{
			RW_Stats.Stats.OnLevelRestart(level);
			RW_ChallengeManager.Instance.LevelRestart();
		}
		else
		{
			RW_Stats.Stats.OnLevelStart(level);
		}
		CurrentLevel = level;
		RW_UI_LoadingScreen.LoadLevel(level.InternalName, level.MoviePlaysAtEnd ? "" : level.IntroMovie);
	}

	public void SwitchToMainMenu()
	{
		LastLevel = CurrentLevel;
		CurrentLevel = null;
		RW_UI_LoadingScreen.LoadLevel("MainUI");
	}
}
