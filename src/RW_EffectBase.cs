using UnityEngine;

/// <summary>
/// An effect on the player, held by RW_PlayerManager: the prefab of a powerup
/// (RW_Powerup.RankData.PlayerPrefabName) or of a boost rank (BoostInformation.RankData.Effect).
/// While it runs its flags are on through RW_PlayerManager.EnableEffect; after Duration seconds it
/// turns them off, leaves the manager's list and destroys itself.
/// </summary>
public class RW_EffectBase : MonoBehaviour
{
    /// <summary>
    /// Flags turned on while the effect runs. None and Max are skipped.
    /// </summary>
    public EffectFlag[] EffectFlags;

    /// <summary>
    /// Seconds the effect lasts; 0 ends it on its first frame.
    /// </summary>
    public float Duration;

    /// <summary>
    /// Jump height multiplier set on the player while the effect runs (Higher Jumping); 1 leaves
    /// jumping alone.
    /// </summary>
    public float JumpModifier = 1.0f;

    /// <summary>
    /// The effect of a boost that has no movement of its own (Higher Jumping) ends the boost:
    /// "OnBoostTerminated" goes to the player when the effect ends, which starts the cooldown.
    /// </summary>
    public bool TerminatesBoost;

    /// <summary>
    /// Added to the player's CurrentPointMultiplierAdd while the effect runs (Point Multiplier).
    /// </summary>
    public float PointMultiplierAdd;

    /// <summary>
    /// A powerup's effect plays the player sound handler's powerup warning through its last
    /// WarningTime seconds and the powerup end sound when it ends; 0 plays neither.
    /// </summary>
    public float WarningTime;

    /// <summary>
    /// The player sound handler's loop that plays while the effect runs, by the name in its
    /// Play...Loop and Stop...Loop methods ("Destroyer", "CoinMagnet", "BasketDroid"); empty for none.
    /// </summary>
    public string SoundLoop;

    private float timeLeft;
    private bool applied;
    private bool ended;
    private bool warning;
    private RW_Player player;

    protected virtual void Start()
    {
        timeLeft = Duration;
        Apply();
    }

    protected virtual void Update()
    {
        timeLeft -= Time.deltaTime;
        // The game's pause stops time (Time.timeScale 0), so the countdown waits; the warning too.
        bool warn = WarningTime > 0.0f && timeLeft <= WarningTime && !RW_WorldLoad.IsPaused;
        // Another effect's end sound stops the shared warning: one still in its last seconds starts it again.
        if (warn != warning || (warn && !RW_WorldLoad.PlayerSoundHandler.PowerupWarning.isPlaying))
        {
            warning = warn;
            if (warn)
            {
                RW_WorldLoad.PlayerSoundHandler.PlayPowerupWarning();
            }
            else
            {
                RW_WorldLoad.PlayerSoundHandler.PausePowerupWarning();
            }
        }
        // A burtout or its end changes the player: the additions go with it.
        if (applied && player != RW_PlayerManager.Player)
        {
            ApplyToPlayer(false);
            player = RW_PlayerManager.Player;
            ApplyToPlayer(true);
        }
        if (timeLeft <= 0.0f)
        {
            End();
        }
    }

    /// <summary>
    /// Undoes the effect when it is destroyed before its end, e.g. by RW_PlayerManager.ClearGameEffects.
    /// The manager's list is left alone here, since ClearGameEffects walks it while destroying.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Remove();
    }

    /// <summary>
    /// Turns the flags on, sets the jump modifier and the point multiplier, starts the loop.
    /// </summary>
    protected virtual void Apply()
    {
        applied = true;

        if (EffectFlags != null)
        {
            foreach (EffectFlag flag in EffectFlags)
            {
                if (flag > EffectFlag.None && flag < EffectFlag.Max)
                {
                    RW_PlayerManager.EnableEffect(flag);
                }
            }
        }

        player = RW_PlayerManager.Player;
        ApplyToPlayer(true);
        if (!string.IsNullOrEmpty(SoundLoop))
        {
            RW_WorldLoad.PlayerSoundHandler.SendMessage("Play" + SoundLoop + "Loop");
        }
    }

    /// <summary>
    /// Turns the flags off, puts the jump and the point multiplier back and stops the loop; does
    /// nothing if not applied.
    /// </summary>
    protected virtual void Remove()
    {
        if (!applied)
        {
            return;
        }
        applied = false;

        if (EffectFlags != null)
        {
            foreach (EffectFlag flag in EffectFlags)
            {
                if (flag > EffectFlag.None && flag < EffectFlag.Max)
                {
                    RW_PlayerManager.DisableEffect(flag);
                }
            }
        }

        ApplyToPlayer(false);
        player = null;
        // A level being unloaded may have lost its sound handler first.
        if (!string.IsNullOrEmpty(SoundLoop) && RW_WorldLoad.PlayerSoundHandler != null)
        {
            RW_WorldLoad.PlayerSoundHandler.SendMessage("Stop" + SoundLoop + "Loop");
        }
    }

    /// <summary>
    /// Adds the point multiplier and sets the jump modifier on the player, or takes them back.
    /// </summary>
    private void ApplyToPlayer(bool add)
    {
        // A player destroyed meanwhile (a big form that turned back) needs no reset.
        if (player != null)
        {
            player.CurrentPointMultiplierAdd += add ? PointMultiplierAdd : -PointMultiplierAdd;
            if (JumpModifier != 1.0f)
            {
                player.SetJumpModifier(add ? JumpModifier : 1.0f);
            }
        }
    }

    /// <summary>
    /// The effect ran its time: undo it, leave the manager's list, end the boost it belongs to.
    /// </summary>
    private void End()
    {
        if (ended)
        {
            return;
        }
        ended = true;

        Remove();
        RW_PlayerManager.RemoveGameEffect(gameObject);
        if (WarningTime > 0.0f)
        {
            RW_WorldLoad.PlayerSoundHandler.PlayPowerupEnd();
        }

        if (TerminatesBoost && RW_PlayerManager.Player != null)
        {
            RW_PlayerManager.Player.SendMessage("OnBoostTerminated", null, SendMessageOptions.DontRequireReceiver);
        }

        RW_Log.Log("Effect ended: " + name);
        Destroy(gameObject);
    }
}
