/*
 * Turns a trigger collider into a hazard that reports a death reason to whatever walks into it.
 * Both trigger enter and stay feed one handler, which screens out player contacts that should be
 * skipped and then keeps only colliders that are CharacterControllers. The tagged player gets a
 * delayed "OnDamage" message, and the close-call volume, if set, is told about the hit. Any other
 * character gets a delayed "TrapVolumeHit" message instead.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RW_PainVolume : MonoBehaviour
{
	public DeathReason TrapDeathReason;
	public bool ShouldIgnorePlayer;
	public RW_CloseCallVolume CloseCallVolume;
	/// <summary>
	/// Set on the first player-layer contact that gets past the checks, so every later player-layer
	/// contact with this volume is skipped.
	/// </summary>
	private bool ignorePlayer;

	public RW_PainVolume()
	{
	}

	private void HandleCollision(Collider otherCollider)
	{
		if (RW_PlayerManager.Player.gameObject.layer == otherCollider.gameObject.layer)
		{
			if (ShouldIgnorePlayer)
			{
				return;
			}
			if (ignorePlayer)
			{
				return;
			}
			if (RW_PlayerManager.HasEffect(EffectFlag.Invulnerable))
			{
				return;
			}
			// This is set before the CharacterController check, so it latches even if that contact
			// is then dropped.
			ignorePlayer = true;
		}
		if (!(otherCollider.collider is CharacterController))
		{
			return;
		}
		CharacterController characterController = (CharacterController)otherCollider.collider;
		if (characterController == null)
		{
			return;
		}
		if (otherCollider.CompareTag("Player"))
		{
			if (CloseCallVolume != null)
			{
				CloseCallVolume.OnPlayerHitPainVolume();
			}
			RW_DelayedMessage.QueueMessage(otherCollider.gameObject, "OnDamage", false, new object[]
			{
				TrapDeathReason
			});
			return;
		}
		// Characters without the "Player" tag reach this line. The QueueMessage flag here differs
		// from the player call above.
		RW_DelayedMessage.QueueMessage(otherCollider.gameObject, "TrapVolumeHit", true, new object[]
		{
			TrapDeathReason
		});
	}

	private void OnTriggerEnter(Collider otherCollider)
	{
		HandleCollision(otherCollider);
	}

	private void OnTriggerStay(Collider otherCollider)
	{
		HandleCollision(otherCollider);
	}

	private void OnDrawGizmos()
	{
		Collider volumeCollider = GetComponent<Collider>();
		Gizmos.color = new Color(1f, 0f, 0f, (!volumeCollider.enabled) ? 0.2f : 0.4f);
		if (volumeCollider is SphereCollider)
		{
			Gizmos.DrawSphere(volumeCollider.bounds.center, ((SphereCollider)volumeCollider).radius);
		}
		else
		{
			Gizmos.DrawCube(volumeCollider.bounds.center, volumeCollider.bounds.size);
		}
	}

	private void OnDrawGizmosSelected()
	{
		this.OnDrawGizmos();
	}
}
