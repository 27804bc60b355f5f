using UnityEngine;

[System.Serializable]
public class RW_Player_GroundPound : RW_Player_Movement_Base {
    public MovementController movement = new MovementController();

    private enum State {
	    	Start,
			Entrance,
			Pounding,
			Finished
	}

    State mState;
    float MovementSpeed = 20;
    int MyRank;
    BoostInformation.RankData MyRankData;
    GameObject BigfootObject;
    RW_Player player;
    bool boostCancelled = false;

    public override void Start() {        
        if (movement != null) {
            movement.Reset();
        }
		mState = State.Start;

        player = RW_PlayerManager.Player;        
        RW_PlayerManager.EnableEffect(EffectFlag.Invulnerable);

        player.animationManager.PerformBigfootCheer(!player.characterController.isGrounded);

        MyRankData = BoostInformation.GetRankAndData(Boost.GroundPound, out MyRank);
        RW_Log.Log("Ground Pound with rank: " + MyRank + " Modifiers: " + MyRankData.ModifierList);

        //bigfoot induction
        //first find the layermask from the camera height downards
        int platformMask = 1 << LayerMask.NameToLayer("Platforms");
        // World point at the top-left of the screen; only its y is used, so the ray starts at the
        // top edge of the view.
        Vector3 ScreenPosition = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
        Vector3 CameraRayPosition = new Vector3(Camera.main.transform.position.x, ScreenPosition.y, 0);
        // Casts 400 units down through platforms only, collecting every platform under the camera
        // centre.
        RaycastHit[] hits = Physics.RaycastAll(CameraRayPosition, Vector3.down, 400f, platformMask);        
        bool GroundFound = false;
        float GroundYPosition = player.transform.position.y;
        // Starting at 100 means a platform more than 100 units above or below the player is never
        // picked.
        float GroundYDiff = 100;         
        foreach (RaycastHit hit in hits) {
            if (hit.transform == null || hit.transform.gameObject == null) {
                continue;
            }

            // Picks the platform whose surface is closest in height to the player, above or below.
            var thisDelta = Mathf.Abs(player.transform.position.y - hit.point.y);
            if (thisDelta < GroundYDiff) {
                GroundYDiff = thisDelta;
                GroundYPosition = hit.point.y;
            }
            GroundFound = true;
        }
        
        // With no platform under the camera there is nowhere to place Bigfoot, so the boost is
        // cancelled and basic movement restored.
        if (GroundFound == true) {
			BigfootObject = GameObject.Instantiate(RW_GameData.GameData.BoostInfo.GroundPound.BigfootPrefab, new Vector3(Camera.main.transform.position.x, GroundYPosition, 0), Quaternion.identity) as GameObject;
		} else {
			boostCancelled = true;
			player.ResetToBasicMovement();
		}
        
        // BigfootObject is null here when the boost was cancelled.
        RW_Log.Log("Created: " + BigfootObject);
    }

    public override void Stopped() {
        RW_PlayerManager.DisableEffect(EffectFlag.Invulnerable);

        // Cancelled and completed boosts send different messages so listeners can tell them apart.
        if (boostCancelled == false) {
            player.SendMessage("OnBoostTerminated", null, SendMessageOptions.DontRequireReceiver);
        } else {
            player.SendMessage("OnBoostCancelled", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void Reset() {
        // ground pound doesn't need to do anything
    }

    public override void OnAIKilled(GameObject gameObject, DeathReason reason) {
        // ground pound doesn't need to do anything
    }

    public override void OnHitObject(ControllerColliderHit hit) {
        // ground pound doesn't need to do anything
    }

    public override void OnDeath() {
        // ground pound doesn't need to do anything
    }

    public override void OnDamage() {
        // ground pound doesn't need to do anything
    }

    public override void OnAnimationEvent(string eventName) {
        // ground pound doesn't need to do anything
    }

    public override bool CanTransform() {
        return false;
    }
    
    public override void Update() {
    	// v3 is directly addding lateral movement here because we need to process collisions (that seems to bug out so
    	// if we aren't on the ground. Prob need to have collisions trigger/modify state somehow
        if (player.animationManager.Grounded == true) {
            // Lateral movement is applied only while grounded; in the air the player gets no
            // movement from this boost.
            ProcessMovement();
        }
    
    	switch (mState)
    	{
	    	case State.Start: 
	    	    if (player.animationManager.Grounded == true) {
	    	        //figure 2 more frames to before entrance cheer
	    	        MovementSpeed = Mathf.Clamp(MovementSpeed * .8f, 0, 20.0f);
	    	    } else {
	    	        mState = State.Entrance;
	    	        MovementSpeed = 0;
	    	    }
    			break;

    		case State.Entrance:
    			break;
    		
    		case State.Pounding:
    			break;
    	
    		case State.Finished:
                // DoneStomping sets speed to 2, so this branch does not run and basic movement
                // comes back on the next frame.
                if (MovementSpeed > 20.0f) {
                    MovementSpeed = Mathf.Clamp(MovementSpeed * 1.2f, 0, 20.0f);
                } else {
                    RW_PlayerManager.Player.ResetToBasicMovement();
                }
    			break;
    	}
    }
    
	/// <summary>
	/// Ends the stomp; expected to be called from outside, since nothing in this class calls it.
	/// </summary>
	public void DoneStomping() {
        mState = State.Finished;
		player.animationManager.StopIdle();
		MovementSpeed = 2;
	}
	
	void ProcessMovement() {
    	Vector3 movedir = (movement.direction * MovementSpeed);
    	
    	Vector3 vel = new Vector3 (0, movement.verticalVelocity, 0);
    	
    	Vector3 speed = movedir + vel;
    	
    	// Scaling by frame time turns units per second into this frame's displacement.
    	speed = speed * Time.deltaTime;
    	
        player.lastMoveVector = speed;        
        movement.lastCollisionFlags = player.characterController.Move(speed);
        
    }
}
