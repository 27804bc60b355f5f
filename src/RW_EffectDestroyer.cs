using UnityEngine;

/// <summary>
/// The destroyer powerup's effect: breaks walls (EffectFlag.WallDestroyer, the flag destructibles
/// check by default) and plays the player sound handler's destroyer loop while it runs. Kill
/// challenges with the destroyer look for this class (RW_ChallengeEnemiesKilledWithDestroyer).
/// </summary>
public class RW_EffectDestroyer : RW_EffectBase
{
    private bool looping;

    private void Awake()
    {
        // A prefab with no flags set breaks walls, as RW_DestructibleObject's default expects.
        if (EffectFlags == null || EffectFlags.Length == 0)
        {
            EffectFlags = new EffectFlag[] { EffectFlag.WallDestroyer };
        }
    }

    protected override void Apply()
    {
        base.Apply();

        RW_PlayerSoundHandler sound = RW_WorldLoad.PlayerSoundHandler;
        if (sound != null && sound.DestroyerLoop != null)
        {
            sound.PlayDestroyerLoop();
            looping = true;
        }
    }

    protected override void Remove()
    {
        base.Remove();

        if (looping && RW_WorldLoad.PlayerSoundHandler != null)
        {
            RW_WorldLoad.PlayerSoundHandler.StopDestroyerLoop();
        }
        looping = false;
    }
}
