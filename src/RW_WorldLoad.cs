/*
 * Sets up and tears down each played level and keeps the game-wide pause count. Awake resets pause
 * and time scale, unfreezes AI movement, creates the player, starts challenge tracking and loads
 * the HUD scene on top. It also makes sure a resource loader and an effect pool exist, then
 * instantiates the sound handler whose components are exposed statically. IsPaused is counted, so
 * several pausers can overlap and the game resumes only when all have released it.
 */
using UnityEngine;
public class RW_WorldLoad : MonoBehaviour
{
    private float startTime;

    public bool showHud = true;

    static int pauseCount = 0;
    static public RW_CoinSoundHandler CoinSoundHandler
    {
        get;
        private set;
    }
    static public RW_PlayerSoundHandler PlayerSoundHandler
    {
        get;
        private set;
    }
 
    private void Awake()
    {
        this.startTime = Time.time;
        // Clears any pause count left from a previous level before anything in this one can pause.
        pauseCount = 0;
        Time.timeScale = 1;
        RW_AI_Base.MovementFrozen = false;

        RW_AppStartup appStartup = RW_AppStartup.AppStartup;
        if (appStartup == null)
        {
            RW_Log.Warning("No AppStartup exists");
        }
        RW_PlayerManager.Instantiate();
        RW_ChallengeManager.Instance.LevelStart();
        if (showHud)
        {
            Application.LoadLevelAdditive("HUD");
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // A loader is added when missing because RW_ResourceLoader.Instance is used below to
        // create the sound handler.
        RW_ResourceLoader loader = GetComponentInChildren<RW_ResourceLoader>();
        if (loader == null)
        {
            RW_Log.Warning("Level does not have resource loader... adding it");
            GameObject loaderObject = new GameObject();
            loaderObject.AddComponent<RW_ResourceLoader>();
            loaderObject.transform.parent = transform;
        }

        RW_FXPool fxPool = GetComponentInChildren<RW_FXPool>();
        if (fxPool == null)
        {
            fxPool = gameObject.AddComponent<RW_FXPool>();
        }

        gameObject.AddComponent<RW_DelayedMessage>();
        GameObject soundHandler = RW_ResourceLoader.Instance.InstantiateResource("SoundHandler");
        soundHandler.transform.parent = transform;
        CoinSoundHandler = soundHandler.GetComponent<RW_CoinSoundHandler>();
        PlayerSoundHandler = soundHandler.GetComponent<RW_PlayerSoundHandler>();
    }

    private void OnDestroy()
    {
        pauseCount = 0;
        Time.timeScale = 1;
        float levelElapsed = Time.time - startTime;
        RW_Log.Log("Level completed in " + levelElapsed + " seconds.");
        // The static handlers are cleared only if they belong to this level, so handlers already
        // registered by a newly loaded level are kept.
        if (CoinSoundHandler ==
            GetComponentInChildren<RW_CoinSoundHandler>())
        {
            CoinSoundHandler = null;
        }

        if (PlayerSoundHandler ==
            GetComponentInChildren<RW_PlayerSoundHandler>())
        {
            PlayerSoundHandler = null;
        }
    }

    static public bool IsPaused
    {
        get { return pauseCount > 0; }
        // For example, two dialogs pause: count 2, time scale 0. One closes: count 1, still
        // paused. The other closes: count 0, time scale 1. Extra releases at 0 leave the count at
        // 0.
        set
        {
            if (value)
            {
                Time.timeScale = 0;
                pauseCount++;
            }
            else
            {
                pauseCount = Mathf.Max(pauseCount - 1, 0);
                if (pauseCount <= 0) { Time.timeScale = 1; }
            }
        }
    }
}
