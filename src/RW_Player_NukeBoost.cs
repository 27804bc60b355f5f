/*
 * Movement state for the nuke boost: the player turns into a larger model, flies to each enemy
 * ahead in turn, kills it and flies back. Start finds the AI in range, disables collision, raises
 * the point multiplier, makes the player invulnerable, freezes AI movement and spawns the
 * transformed model and particles as children of the player. Stopped reverses those player changes
 * and destroys the spawned objects. Update steps through the spawned Animator's states, and the
 * "EnemyHit" animation event kills the current target and advances to the next one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class RW_Player_NukeBoost : RW_Player_Movement_Base
{
	private Vector3 startPosition;
	private List<RW_Activation_Object> aiList;
	private int currentAIIndex;
	public float distance = 100.0f;
	public float travelSpeed = 100.0f;
	public Vector3 enemyPositionOffset = new Vector3(10.0f, 5.0f, 0.0f);
	/// <summary>
	/// Values fed to the "KillAnimation" animator parameter. Start shuffles them, so the order of
	/// the two kill animations differs between activations.
	/// </summary>
	private float[] nukeDestructionAnimations = { 0.0f, 1.0f };
	
	private bool destroyedAI;
	
	// Transformation
	private bool SwitchedMeshes = false;
	private GameObject TransformTargetPlayer;
	private GameObject TransformParticleGameObject;
	private SkinnedMeshRenderer originalMesh;
	private SkinnedMeshRenderer replacementMesh;
	private ParticleSystem TransformationParticle;
	private Animator TransformedAnimator;
	private RW_BigBurt_NukeBoost TransformedBigBurtScript;
	private int nukeDestructionIndex
	{
		get { return this._nukeDestructionIndex; }
		set
		{
			// Wraps to 0 at the array's length, so with two entries an increment from 1 gives 0.
			this._nukeDestructionIndex = (value >= this.nukeDestructionAnimations.Length) ? 0 : value;
		}
	}

	int _nukeDestructionIndex = 0;
	
	int MyRank;
	BoostInformation.RankData MyRankData;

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

	public override void Start()
	{
		this.startPosition = RW_PlayerManager.Player.transform.position;
		MyRankData = BoostInformation.GetRankAndData(Boost.EnemyNuke, out MyRank);
		RW_Log.Log("Nuke Boost Triggered @ Rank: " + MyRank);
		// Only AI between the start x and distance units to its right are targeted, visited in the
		// order the activation manager returns them.
		this.aiList = RW_Activation_Manager.GetAIInRange(this.startPosition.x, this.startPosition.x + distance);
		this.currentAIIndex = 0;
		RW_PlayerManager.Player.EnableCollision(false);
		// Stopped subtracts the same rank modifier, read from the rank data stored here.
		RW_PlayerManager.Player.CurrentPointMultiplierAdd += MyRankData.ModifierFloatValue("PointsModifier");
		RW_PlayerManager.EnableEffect(EffectFlag.Invulnerable);

		// Getting interim objects
		this.originalMesh = RW_PlayerManager.Player.GetComponentInChildren<SkinnedMeshRenderer>();
		this.TransformTargetPlayer = RW_ResourceLoader.Instance.InstantiateResource("BigBurt_NukeBoost", this.startPosition, RW_PlayerManager.Player.transform.rotation);
		this.TransformTargetPlayer.transform.parent = RW_PlayerManager.Player.transform;
		this.replacementMesh = TransformTargetPlayer.GetComponentInChildren<SkinnedMeshRenderer>();
		this.TransformedAnimator = this.TransformTargetPlayer.GetComponent<Animator>();
		this.TransformedBigBurtScript = this.TransformTargetPlayer.GetComponent<RW_BigBurt_NukeBoost>();
		this.replacementMesh.enabled = false;
		
		this.TransformParticleGameObject = RW_ResourceLoader.Instance.InstantiateResource("NukeTransformParticle", this.startPosition, Quaternion.identity);
		this.TransformParticleGameObject.transform.parent = RW_PlayerManager.Player.transform;
		this.TransformationParticle = this.TransformParticleGameObject.GetComponentInChildren<ParticleSystem>();
		this.TransformationParticle.Stop();
		
		this.SwitchedMeshes = false;
		
		RW_Utility.ShuffleArrayInPlace(this.nukeDestructionAnimations);
		
		// AI movement stays frozen until transform-in completes or transform-out has begun.
		RW_AI_Base.MovementFrozen = true;
		this.TransformationParticle.Play();
	}
	
	public override void Stopped()
	{
		GameObject.DestroyObject(this.TransformTargetPlayer);
		GameObject.Destroy(this.TransformParticleGameObject);
		RW_PlayerManager.Player.EnableCollision(true);
		RW_PlayerManager.Player.SendMessage("OnBoostTerminated", null, SendMessageOptions.DontRequireReceiver);
		RW_PlayerManager.Player.CurrentPointMultiplierAdd -= MyRankData.ModifierFloatValue("PointsModifier");
		RW_PlayerManager.DisableEffect(EffectFlag.Invulnerable);

	}

	/// <summary>
	/// Each branch checks the current base-layer state, and several run every frame while their
	/// state lasts. Flags such as SwitchedMeshes and destroyedAI keep the one-off steps from
	/// repeating.
	/// </summary>
	public override void Update()
	{
		AnimatorStateInfo currentAnimState = this.TransformedAnimator.GetCurrentAnimatorStateInfo(0);
		if(currentAnimState.IsName("Base.Transform Into"))
		{
			// At half of transform-in the meshes swap once. Between 0.8 and 0.9 the animator is
			// told to abort when no AI were found, and to fly otherwise.
			if(currentAnimState.normalizedTime > 0.5 && !this.SwitchedMeshes)
			{
				this.SwitchedMeshes = true;
				this.replacementMesh.enabled = true;
				this.originalMesh.enabled = false;
			}
			else if(currentAnimState.normalizedTime > 0.8 && currentAnimState.normalizedTime < 0.9)
			{
				if(this.aiList.Count == 0)
				{
					this.TransformedAnimator.SetBool("AbortNuke", true);
				}
				else
				{
					this.TransformedAnimator.SetBool("FlyEnabled", true);
				}
			}
			else if(currentAnimState.normalizedTime >= 1.0)
			{
				RW_AI_Base.MovementFrozen = false;
				this.TransformationParticle.Stop();
			}
		}
		
		if(currentAnimState.IsName("Base.Fly To"))
		{
			this.TransformedBigBurtScript.OnFlyStarted();
			// Once every target has been visited, the model flies back to the start position and
			// FlyEnabled is cleared.
			if(this.currentAIIndex >= this.aiList.Count)
			{
				this.TravelBack();
				this.TransformedAnimator.SetBool("FlyEnabled", false);
			}
			else
			{
				// Cleared for each target, so the Destroy AI state resets the DestroyAI parameter
				// once per kill.
				destroyedAI = false;
				this.MoveToAI();
				
			}
		}
		
		if(currentAnimState.IsName("Base.Destroy AI"))
		{
			this.TransformedBigBurtScript.OnFlyStopped();
			// Past 60% of the kill animation, DestroyAI is cleared once per visit to this state.
			if(currentAnimState.normalizedTime > 0.6 && !destroyedAI)
			{
				this.TransformedAnimator.SetBool("DestroyAI", false);
				destroyedAI = true;
			}
		}
		
		if(currentAnimState.IsName("Base.Transform Out"))
		{
			// From 20% of transform-out onward the original mesh is shown again. Unless the
			// player's animation manager is transforming, the player also returns to basic
			// movement.
			if(currentAnimState.normalizedTime >= 0.2)
			{
				RW_AI_Base.MovementFrozen = false;
				this.originalMesh.enabled = true;
				this.replacementMesh.enabled = false;
				if(!RW_PlayerManager.Player.animationManager.IsTransforming)
				{
					RW_PlayerManager.Player.ResetToBasicMovement();
				}
			}
		}
		
	}
	
	private void MoveToAI()
	{
		Transform playerTransform = RW_PlayerManager.Player.transform;
		RW_AI_Base nextAI = this.aiList[currentAIIndex] as RW_AI_Base;
		Transform aiTransform = nextAI.transform;
		
		// The player stops short of the enemy by enemyPositionOffset. With the default (10, 5, 0)
		// and an enemy at (50, 0, 0), the target is (40, -5, 0).
		Vector3 targetPosition = aiTransform.position - enemyPositionOffset;
		Vector3 directionToTarget = targetPosition - playerTransform.position;
		directionToTarget = targetPosition - playerTransform.position;
		
		// One frame's step at travelSpeed units per second; at 100 units/s and 0.02 s per frame
		// this moves 2 units.
		Vector3 velocity = directionToTarget.normalized * this.travelSpeed * Time.deltaTime;
		
		Debug.DrawLine(playerTransform.position, aiTransform.position, Color.red);
		Debug.DrawLine(playerTransform.position, targetPosition, Color.green);
		Debug.DrawLine(targetPosition, aiTransform.position, Color.green);
		
		float directionToMove = RW_Utility.FindWholeAngle(directionToTarget, playerTransform.forward);
		
		this.TransformedAnimator.SetFloat("EnemyDirection", directionToMove);
		
		// This compares squared distance with the squared step, as TravelBack does, so the player
		// snaps to the target once it is within one frame's travel. The step's length is taken
		// from the speed, as a point reached (almost) exactly gives no direction to step in.
		if(directionToTarget.sqrMagnitude < (this.travelSpeed * Time.deltaTime) * (this.travelSpeed * Time.deltaTime))
		{
			this.TransformedAnimator.SetFloat("EnemyDirection", 0.0f);
			// Arrival sets the kill animation and DestroyAI, snaps to the target and disables the
			// enemy's AI component. The kill itself waits for the "EnemyHit" event.
			this.TransformedAnimator.SetFloat("KillAnimation", this.nukeDestructionAnimations[this.nukeDestructionIndex]);
			this.TransformedAnimator.SetBool("DestroyAI", true);
			
			playerTransform.position = targetPosition;
			this.TransformedBigBurtScript.OnFlyStopped();
			
			nextAI.enabled = false;
		}
		else
		{
			playerTransform.position += velocity;
		}
	}
	
	/// <summary>
	/// Flies to the start position recorded in Start, snapping to it when within one frame's step,
	/// the same way MoveToAI approaches a target.
	/// </summary>
	public void TravelBack()
	{
		Transform playerTransform = RW_PlayerManager.Player.transform;
		Vector3 startPos = this.startPosition;
		Vector3 directionToTarget = startPos - playerTransform.position;
		Vector3 velocity = directionToTarget.normalized * this.travelSpeed * Time.deltaTime;
		
		float directionToMove = RW_Utility.FindWholeAngle(directionToTarget, playerTransform.forward);
		
		this.TransformedAnimator.SetFloat("EnemyDirection", directionToMove);
		
		Debug.DrawLine(playerTransform.position, startPos, Color.red);
		
		if(directionToTarget.sqrMagnitude < velocity.sqrMagnitude)
		{
			this.TransformedAnimator.SetFloat("EnemyDirection", 0.0f);
			playerTransform.position = startPos;
		}
		else
		{
			playerTransform.position += velocity;
		}
	}

	
	/// <summary>
	/// Runs on the "EnemyHit" event. The current target gets HandlePlayerCausedDeath with
	/// DeathTouch, then the target and kill animation indices advance, so the next Fly To heads for
	/// the next enemy.
	/// </summary>
	private void DestroyAI()
	{
		RW_AI_Base nextAI = this.aiList[currentAIIndex] as RW_AI_Base;
		if(nextAI != null)
		{
			this.TransformedAnimator.SetFloat("EnemyDirection", 0.0f);
			nextAI.BroadcastMessage("HandlePlayerCausedDeath", DeathReason.DeathTouch, SendMessageOptions.DontRequireReceiver);
			this.currentAIIndex++;
			this.nukeDestructionIndex++;
		}
	}
	
	private void IncrementKillAnimationIndex()
	{
		this.nukeDestructionIndex = (this.nukeDestructionIndex < this.nukeDestructionAnimations.Length) ? this.nukeDestructionIndex + 1 : 0;
	}
	
	public override void OnAnimationEvent(string eventName)
	{
		switch (eventName)
		{
			case "EnemyHit":
				this.DestroyAI();
				break;
			default:
				break;
		}
	}
	
	public override bool CanTransform()
	{
		return false;
	}
	
}
