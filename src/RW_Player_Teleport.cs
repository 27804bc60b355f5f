/*
 * Movement state that carries the player to targetTransform, either in one step when
 * InstantTeleport is set or at travelSpeed units per second. Collision is off and invulnerability
 * on between Start and Stopped. Once finished, it asks the player to return to basic movement.
 */
using UnityEngine;


[System.Serializable]
public class RW_Player_Teleport : RW_Player_Movement_Base {
	
	/// <summary>
	/// Starts at State.Start, the enum's first value.
	/// </summary>
	private State mState;
	public Transform targetTransform;
	public bool InstantTeleport;
	public float travelSpeed = 100f;
	
	enum State {
		Start,
		Travelling,
		Finishing,
		Finished
	}
	
	#region player movement state stuff
	public override void Reset()
	{
		
	}
	
	public override void OnAIKilled(GameObject gameObject, DeathReason reason)
	{
		
	}
	
	public override void OnHitObject(ControllerColliderHit hit)
	{
	}
	
	public override void OnDeath()
	{
		
	}
	
	public override void OnDamage()
	{
		
	}
	
	public override void OnAnimationEvent(string eventName)
	{

	}
	
	public override bool CanTransform()
	{
		return false;
	}
	#endregion
	
	public override void Start()
	{
		RW_PlayerManager.Player.EnableCollision(false);
		RW_PlayerManager.EnableEffect(EffectFlag.Invulnerable);
	}
	
	public override void Stopped()
	{
		RW_PlayerManager.Player.EnableCollision(true);
		RW_PlayerManager.DisableEffect(EffectFlag.Invulnerable);
	}
	
	public override void Update()
	{
		switch(mState)
		{
			case State.Start:
				if(InstantTeleport)
				{
					RW_PlayerManager.Player.transform.position = targetTransform.position;
					mState = State.Finished;
				}
				else
				{
					mState = State.Travelling;
				}
				break;
			
			case State.Travelling:
				MoveToTarget();
				break;
			
			// Calls ResetToBasicMovement every frame for as long as this remains the player's
			// movement.
			case State.Finished:
				RW_PlayerManager.Player.ResetToBasicMovement();
				break;
		}	
	}
	
	private void MoveToTarget()
	{
		Transform playerTransform = RW_PlayerManager.Player.transform;
		
		// MoveTowards never overshoots, so the exact equality below is met on the frame the
		// remaining distance fits within one step, e.g. 1.5 units left with a 2-unit step.
		playerTransform.position = Vector3.MoveTowards(playerTransform.position, targetTransform.position, travelSpeed * Time.deltaTime);
		
		if(playerTransform.position == targetTransform.position)
		{
			mState = State.Finished;	
		}
	}
}
