using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cannon droid's effect: while it runs, every ReloadTime seconds the droid fires a projectile
/// (an RW_LinearProjectile prefab whose pain trigger kills with DeathReason.CannonDroidDeath) at the
/// first enemy within Range ahead of the player, with the basket droid's launch sound.
/// </summary>
public class RW_EffectCannonDroid : RW_EffectBase
{
	public string ProjectileName;
	public float Range;
	public float ReloadTime;

	private float reload;

	protected override void Update()
	{
		base.Update();
		reload -= Time.deltaTime;
		RW_Player player = RW_PlayerManager.Player;
		if (reload > 0.0f || player == null)
		{
			return;
		}
		List<RW_Activation_Object> ahead = RW_Activation_Manager.GetAIInRange(player.center.x, player.center.x + Range);
		if (ahead.Count == 0)
		{
			return;
		}
		reload = ReloadTime;
		GameObject shot = RW_ResourceLoader.Instance.InstantiateResource(ProjectileName, player.center, Quaternion.identity);
		RW_LinearProjectile projectile = shot.GetComponent<RW_LinearProjectile>();
		// The prefab's speed, aimed at the enemy.
		projectile.Velocity = (ahead[0].ActivationPosition - player.center).normalized * projectile.Velocity.magnitude;
		RW_WorldLoad.PlayerSoundHandler.PlayBasketDroidLaunch();
	}
}
