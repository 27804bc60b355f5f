using UnityEngine;

/// <summary>
/// The destroyer powerup's effect: breaks walls (EffectFlag.WallDestroyer, the flag destructibles
/// check by default) and plays the player sound handler's destroyer loop while it runs (both set on
/// its prefab, Effect_Destroyer). Kill challenges with the destroyer look for this class
/// (RW_ChallengeEnemiesKilledWithDestroyer).
/// </summary>
public class RW_EffectDestroyer : RW_EffectBase
{
}
