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

    private float timeLeft;
    private bool applied;
    private bool ended;
    private RW_Player jumpPlayer;

    protected virtual void Start()
    {
        timeLeft = Duration;
        Apply();
    }

    protected virtual void Update()
    {
        timeLeft -= Time.deltaTime;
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
    /// Turns the flags on and sets the jump modifier.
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

        if (JumpModifier != 1.0f && RW_PlayerManager.Player != null)
        {
            jumpPlayer = RW_PlayerManager.Player;
            jumpPlayer.SetJumpModifier(JumpModifier);
        }
    }

    /// <summary>
    /// Turns the flags off and puts the jump back; does nothing if not applied.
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

        // A player destroyed meanwhile (a big form that turned back) needs no reset.
        if (jumpPlayer != null)
        {
            jumpPlayer.SetJumpModifier(1.0f);
            jumpPlayer = null;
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

        if (TerminatesBoost && RW_PlayerManager.Player != null)
        {
            RW_PlayerManager.Player.SendMessage("OnBoostTerminated", null, SendMessageOptions.DontRequireReceiver);
        }

        RW_Log.Log("Effect ended: " + name);
        Destroy(gameObject);
    }
}
