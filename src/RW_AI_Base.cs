using UnityEngine;

/// <summary>
/// The enemy. It registers with the activation manager (which switches it on near the camera and
/// finds it through GetAIInRange), may walk toward the oncoming player, and reports its death and
/// its attacks to the current player. Contact with the player is judged by the
/// RW_AI_CollisionHandling on its trigger child.
/// </summary>
public class RW_AI_Base : MonoBehaviour, RW_Activation_Object
{
	/// <summary>
	/// Set while the player transforms, idles at the level end or runs a boost; no enemy (nor a
	/// dropped projectile) moves meanwhile.
	/// </summary>
	public static bool MovementFrozen;
	
	/// <summary>
	/// The player bounces off this enemy when it kills it from the air; otherwise it slams.
	/// </summary>
	public bool playerBounces = true;
	
	/// <summary>
	/// Points for the kill, before the player's point multiplier.
	/// </summary>
	public int basePoints;
	
	/// <summary>
	/// Walking speed toward -x (toward the oncoming player), units a second; 0 stands still.
	/// </summary>
	public float MoveSpeed;
	
	/// <summary>
	/// Fall acceleration while not grounded, units a second squared; used only with a
	/// CharacterController on this object.
	/// </summary>
	public float Gravity;
	
	public bool IsDead { get; private set; }
	
	private CharacterController controller;
	private float verticalVelocity;
	private Collider ignoredPlayerCollider;
	
	public GameObject ActivationObject
	{
		get
		{
			return gameObject;
		}
	}
	
	public Vector3 ActivationPosition
	{
		get
		{
			return transform.position;
		}
	}
	
	public void Awake()
	{
		controller = GetComponent<CharacterController>();
		// Registering switches the object off until the camera comes near; OnDestroy unregisters.
		RW_Activation_Manager.AddObject(this);
	}
	
	public void OnActivated()
	{
	}
	
	public void OnDeactivated()
	{
	}
	
	public void OnDestroy()
	{
		RW_Activation_Manager.RemoveObject(this);
	}
	
	public void Update()
	{
		if (IsDead)
		{
			return;
		}
		IgnorePlayerBody();
		
		if (MovementFrozen || RW_PlayerManager.HasEffect(EffectFlag.EnemyFreeze))
		{
			return;
		}
		
		Vector3 motion = new Vector3(-MoveSpeed, verticalVelocity, 0f) * Time.deltaTime;
		if (controller != null)
		{
			controller.Move(motion);
			// On the ground it keeps one frame of gravity, so it stays pressed to the floor.
			verticalVelocity = controller.isGrounded ? -Gravity * Time.deltaTime : verticalVelocity - Gravity * Time.deltaTime;
		}
		else
		{
			transform.position += motion;
		}
	}
	
	/// <summary>
	/// The player's body passes through this enemy's CharacterController; touching is handled by
	/// the trigger child instead. Done again when the player object changes (e.g. Big Burt).
	/// </summary>
	private void IgnorePlayerBody()
	{
		if (controller == null || RW_PlayerManager.Player == null)
		{
			return;
		}
		Collider playerCollider = RW_PlayerManager.Player.collider;
		if (playerCollider != null && playerCollider != ignoredPlayerCollider)
		{
			Physics.IgnoreCollision(controller, playerCollider, true);
			ignoredPlayerCollider = playerCollider;
		}
	}
	
	/// <summary>
	/// Killed by the player or something on its side (stomp, attack, boost, trap, bomb): the player
	/// gets the points and the kill is counted, then the enemy is removed. Later calls do nothing.
	/// </summary>
	public void Kill(DeathReason reason)
	{
		if (IsDead)
		{
			return;
		}
		IsDead = true;
		RW_Log.Log(name + " killed: " + reason);
		
		RW_Player player = RW_PlayerManager.Player;
		if (player != null)
		{
			player.OnAIKilled(gameObject, reason);
		}
		Remove();
	}
	
	/// <summary>
	/// The enemy touched the player ahead of it: the player takes the damage. A dead enemy, or one
	/// a boost has switched off, does nothing.
	/// </summary>
	public void AttackPlayer()
	{
		if (IsDead || !enabled)
		{
			return;
		}
		RW_Player player = RW_PlayerManager.Player;
		if (player != null)
		{
			player.OnAIHit();
		}
	}
	
	/// <summary>
	/// Queued by RW_DeathVolume: the enemy fell out of the level. Nobody killed it, so it is
	/// removed without points.
	/// </summary>
	public void DeathVolumeHit()
	{
		if (IsDead)
		{
			return;
		}
		IsDead = true;
		Remove();
	}
	
	/// <summary>
	/// Queued by RW_PainVolume (spikes, explosions, bombs): counted as a kill with the volume's
	/// reason.
	/// </summary>
	public void TrapVolumeHit(DeathReason reason)
	{
		Kill(reason);
	}
	
	private void Remove()
	{
		RW_Activation_Manager.RemoveObject(this);
		Destroy(gameObject);
	}
}
