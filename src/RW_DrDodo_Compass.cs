/*
 * Runs the compass ally, which spawns near the top-left of the screen and flies to a point offset
 * from the top-right corner, following that point as the camera moves. After its intro flourish it
 * turns a pointing animation toward the nearest artifact ahead of the player. On a timer it drops
 * projectiles onto whatever a downward ray from its tail hits. When its rank's active time has
 * passed, or when it is dismissed, it tells the player the boost ended, flies off past the right
 * edge and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_DrDodo_Compass : MonoBehaviour {

	public static bool IsActive;
	/// <summary>
	/// Maximum distance moved per frame toward the target position; it is not scaled by frame time.
	/// </summary>
	public float MovementDelta;
	public Vector3 OffsetFromTopRight;
	public Transform ChestTransform;
	public Transform TailTransform;
	public Transform SignTransform;
	public AnimationClip Flourish;
	public AnimationClip ShortFlourish;
	public AnimationClip PointAnimation;
	public AnimationClip FlyLoopAnimation;
	public AnimationClip BombDropAnimation;
	public AudioClip[] BombDropSounds;
	public AudioClip[] DepartureSounds;

	private Vector3 targetPosition;
	private AnimationState pointAtState;

	public LayerMask TargetLayerMask;

	private float currentBombTime;
	/// <summary>
	/// Artifacts right of the player at Start, ordered by x; the front entry is the one pointed at.
	/// </summary>
	private List<RW_Artifact> artifactList = new List<RW_Artifact>();

	private float bombRadius;
	private float timeBetweenBombs;
	private string projectileName;
	private float activeTime;
	private bool HasPlayedDropSound;

	private enum State
	{
		Intro,
		Pointing,
		Finisher
	};

	private State mState;
	BoostInformation.RankData MyRankData;
	private float currentActiveTime;
	private Animation animation;

	public static void Spawn()
	{
		// The spawn point is offset from the top-left screen corner.
		Vector3 topLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
		Vector3 spawnPosition = topLeft + new Vector3(-5.0f, -20.0f);
	
		RW_ResourceLoader.Instance.InstantiateResource("DrDodoCompass", spawnPosition, RW_PlayerManager.Player.transform.rotation);
	}

	void Awake()
	{
		IsActive = true;
		RW_Utility.UpdateToLowResCharacterShader(gameObject);
	}

	// Use this for initialization
	void Start()
	{
		RW_Player player = RW_PlayerManager.Player;
		int unusedCurrentRank;
		// Bomb radius, bomb interval, projectile resource name and active time all come from the
		// compass's current rank modifiers.
		MyRankData = BoostInformation.GetRankAndData(Boost.ArtifactCompass, out unusedCurrentRank);
		
		this.bombRadius = MyRankData.ModifierFloatValue("BombRadius");
		this.timeBetweenBombs = MyRankData.ModifierFloatValue("TimeBetweenBombs");
		this.projectileName = MyRankData.ModifierStringValue("ProjectileName");
		this.activeTime = MyRankData.ModifierFloatValue("ActiveTime");
		
		this.animation = gameObject.GetComponentInChildren<Animation>();
		// The pointing clip is a looping blend on layer 1 with weight 0, limited to the chest when
		// one is assigned, so it has no visible effect until FlourishFinished raises its weight.
		this.pointAtState = this.animation[this.PointAnimation.name];
		this.pointAtState.blendMode = AnimationBlendMode.Blend;
		this.pointAtState.wrapMode = WrapMode.Loop;
		this.pointAtState.layer = 1;
		this.pointAtState.weight = 0.0f;
		if(ChestTransform != null)
		{
			this.pointAtState.AddMixingTransform(ChestTransform);
		}

		AnimationState tailFlick = this.animation[this.BombDropAnimation.name];
		tailFlick.blendMode = AnimationBlendMode.Blend;
		tailFlick.wrapMode = WrapMode.Loop;
		tailFlick.layer = 2;
		tailFlick.weight = 1.0f;
		if(TailTransform != null)
		{
			tailFlick.AddMixingTransform(TailTransform);
		}

		Object[] objects = GameObject.FindObjectsOfType(typeof(RW_Artifact));
		foreach(RW_Artifact artifact in objects)
		{
			if(artifact.transform.position.x > player.transform.position.x)
			{
				artifactList.Add(artifact);
			}
		}
		artifactList.Sort( delegate(RW_Artifact a, RW_Artifact b)
		{
			return (int)((a.transform.position.x - b.transform.position.x) * 1000);
		});

		this.mState = State.Intro;
		CalculateTargetPosition();
		this.currentBombTime = this.timeBetweenBombs;
		currentActiveTime = 0.0f;
		animation.Play(Flourish.name);
	}
	
	// Update is called once per frame
	void Update()
	{
		CalculateTargetPosition();
		transform.position = Vector3.MoveTowards(transform.position, targetPosition, MovementDelta);
		switch(mState)
		{
			case State.Intro:
				break;
			case State.Pointing:
				// The bomb timer runs only while pointing. Once it reaches zero, the drop
				// animation is played each frame until the DropBomb event resets the timer.
				currentBombTime -= Time.deltaTime;
				if(currentBombTime <= 0.0f)
				{
					animation.Play(BombDropAnimation.name);
				}

				if(artifactList.Count <= 0 || artifactList[0] == null)
				{
					pointAtState.normalizedTime = Mathf.MoveTowards(pointAtState.normalizedTime, 0.0f, Time.deltaTime);
				}
				else if(artifactList[0].transform.position.x <= SignTransform.position.x)
				{
					// An artifact is dropped once it is at or left of the sign, and the next one
					// is pointed at on a later frame.
					artifactList.RemoveAt(0);
				}
				else if(artifactList.Count > 0)
				{
					float angle = RW_Utility.FindWholeAngle(
						(artifactList[0].transform.position - SignTransform.position).normalized, 
						transform.forward);
					// The pointing clip is scrubbed rather than played, because FlourishFinished
					// sets its speed to 0. The angle maps onto its length, so 90 degrees gives a
					// normalized time of 0.25.
					pointAtState.normalizedTime = angle / 360.0f;
				}

				if(currentActiveTime >= activeTime)
				{
					PerformEndOfMovement();
				}

				break;
			case State.Finisher:
				// Destruction comes two seconds after the active time ends, while the finisher
				// flies toward its off-screen target.
				if(currentActiveTime >= activeTime + 2.0f)
				{
					GameObject.Destroy(gameObject, 0.1f);
				}
				break;
		}

		currentActiveTime += Time.deltaTime;
	}

	/// <summary>
	/// Also reached through DismissAlly. Both paths play the flourish, tell the player the boost
	/// ended and switch to the finisher.
	/// </summary>
	public void PerformEndOfMovement()
	{
		animation.Play(Flourish.name);
		RW_PlayerManager.Player.SendMessage("OnBoostTerminated", null, SendMessageOptions.DontRequireReceiver);
		mState = State.Finisher;
		RW_RandomVocalEmotePlayback.Play(DepartureSounds, transform.position);
	}

	public void DismissAlly(GameObject sender)
	{
		RW_Log.Log("DismissAlly received");
		PerformEndOfMovement();
	}

	void OnDestroy()
	{
		IsActive = false;
	}

	public void OnAnimationEvent (string eventName)
	{
		switch(eventName)
		{
			case "FlourishFinished":
				animation.Play(FlyLoopAnimation.name);
				animation.Play(PointAnimation.name);
				this.pointAtState.weight = 1.0f;
				this.pointAtState.normalizedTime = 0.0f;
				this.pointAtState.speed = 0.0f;
				mState = State.Pointing;
				break;
			case "DropBomb":
				currentBombTime = timeBetweenBombs;
				RaycastHit[] hits = FindAimPoints();
				if(hits.Length > 0)
				{
					int aimpointCount = hits.Length;
					// One hit is chosen at random, and every other hit's collider is passed to the
					// projectile to ignore. For example, with three hits and index 1 chosen, the
					// colliders of hits 0 and 2 are ignored.
					int validIndex = UnityEngine.Random.Range(0, aimpointCount);
					Vector3 spawnPosition = new Vector3(TailTransform.position.x, TailTransform.position.y, 0);

					List<Collider> ignoreColliders = new List<Collider>();
					for(int i = 0; i < hits.Length; i++)
					{
						if(i != validIndex)
						{
							ignoreColliders.Add(hits[i].collider);
						}
					}
					SpawnProjectile(spawnPosition, ignoreColliders);
				}
				else
				{
					// With no hit the timer is zeroed, so Update replays the drop animation and
					// the next DropBomb event tries again.
					currentBombTime = 0.0f;
				}

				break;
			default:
				break;
		}
	}

	private void CalculateTargetPosition()
	{
		Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0));
		if(mState == State.Finisher)
		{
			// In the finisher the target lies 10 units right of the top-right corner, taking the
			// ally off screen.
			this.targetPosition = topRight + new Vector3(10.0f, 0.0f);
		}
		else
		{
			this.targetPosition = topRight + OffsetFromTopRight;
		}
	}
	
	private RaycastHit[] FindAimPoints()
	{
		Ray groundCheckRay = new Ray(new Vector3(TailTransform.position.x, TailTransform.position.y, 0), Vector3.down);
		RaycastHit[] hitInfo = Physics.RaycastAll(groundCheckRay, 200, this.TargetLayerMask.value);
		if(hitInfo.Length > 0)
		{
			// This is the target point
			return hitInfo;
		}
		return hitInfo;
	}

	private GameObject SpawnProjectile(Vector3 spawnPosition, List<Collider> ignoreColliders)
	{
		GameObject projectile = RW_ResourceLoader.Instance.InstantiateResource(this.projectileName, spawnPosition, Quaternion.identity);

		RW_LinearProjectile linearProjectile = projectile.GetComponent<RW_LinearProjectile>();
		if(linearProjectile != null)
		{
			linearProjectile.SetExplosionRadius(this.bombRadius);
			linearProjectile.SetIgnoreColliders(ignoreColliders);
		}

		// Only the first projectile of this ally plays a drop sound.
		if(!HasPlayedDropSound)
		{
			RW_RandomVocalEmotePlayback.Play(this.BombDropSounds, transform.position);
			HasPlayedDropSound = true;
		}

		return projectile;
	}
}
