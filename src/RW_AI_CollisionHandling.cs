using UnityEngine;

/// <summary>
/// Sits on an enemy's trigger collider (a child on the PlayerTriggers layer) and forwards to the
/// RW_AI_Base on RootObject: the player landing on top kills the enemy, the player touching it
/// otherwise is attacked, and the player's attacks and boosts kill it through
/// HandlePlayerCausedDeath.
/// </summary>
public class RW_AI_CollisionHandling : MonoBehaviour
{
	/// <summary>
	/// The object holding the RW_AI_Base; when left empty, the nearest parent with one.
	/// </summary>
	public GameObject RootObject;
	
	public void Awake()
	{
		FindRoot();
	}
	
	private RW_AI_Base AI
	{
		get
		{
			FindRoot();
			return RootObject != null ? RootObject.GetComponent<RW_AI_Base>() : null;
		}
	}
	
	private void FindRoot()
	{
		if (RootObject != null)
		{
			return;
		}
		for (Transform t = transform; t != null; t = t.parent)
		{
			if (t.GetComponent<RW_AI_Base>() != null)
			{
				RootObject = t.gameObject;
				return;
			}
		}
		RW_Log.Warning("RW_AI_CollisionHandling on " + name + " has no RW_AI_Base above it");
	}
	
	/// <summary>
	/// The player's stomp, attack, slam or boost killed the enemy.
	/// </summary>
	public void HandlePlayerCausedDeath(DeathReason reason)
	{
		RW_AI_Base ai = AI;
		if (ai != null)
		{
			ai.Kill(reason);
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Player"))
		{
			return;
		}
		RW_AI_Base ai = AI;
		// A boost that has picked this enemy switches it off first and kills it later.
		if (ai == null || ai.IsDead || !ai.enabled)
		{
			return;
		}
		
		if (RW_PlayerManager.HasEffect(EffectFlag.DeathTouch))
		{
			ai.Kill(DeathReason.DeathTouch);
		}
		else if (IsLandingOnTop(other))
		{
			ai.Kill(DeathReason.HitFromAbove);
		}
		else if (!RW_PlayerManager.HasEffect(EffectFlag.Invulnerable))
		{
			ai.AttackPlayer();
		}
	}
	
	/// <summary>
	/// True when the player is coming down with its feet above the middle of this trigger.
	/// </summary>
	private bool IsLandingOnTop(Collider playerCollider)
	{
		CharacterController playerController = playerCollider as CharacterController;
		if (playerController == null || playerController.velocity.y >= 0f)
		{
			return false;
		}
		return playerCollider.bounds.min.y >= collider.bounds.center.y;
	}
}
