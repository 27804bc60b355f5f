/*
 * Runs the player's normal running and jumping state each frame. Update applies gravity and reads
 * mouse, button or touch input. It then either plays out a pending bounce-back, or moves the
 * character controller forward and looks for something to attack. Vertical motion lives in the
 * shared MovementController: its verticalVelocity is written by gravity, jumps, double jumps,
 * enemy bounces and early-release or ceiling damping, then consumed by ProcessMovement. Landing,
 * late jumps and the fall-to-death timer all key off lastTimeGrounded and wasGrounded. Attacks are
 * chosen in UpdateAttack but only land when the animation raises its Attack event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class RW_Player_Movement : RW_Player_Movement_Base {
    /// <summary>
    /// Filled from RW_PlayerManager.Player in Start; Reset and every per-frame method dereference
    /// it, so Start must run first.
    /// </summary>
    public RW_Player player;
    public MovementController movement = new MovementController();
    public JumpController jump = new JumpController();
    /// <summary>
    /// Time of the last frame ProcessMovement saw the controller grounded; it drives late jumps in
    /// Jump, the landing-effect threshold and TimeInAir.
    /// </summary>
    private float lastTimeGrounded;
    /// <summary>
    /// Grounded state from the previous ProcessMovement call, used to detect the first grounded
    /// frame after being airborne.
    /// </summary>
    public bool wasGrounded = true;
    public bool DebugPlayerPositions;
    /// <summary>
    /// Trail of recent positions, each paired with whether a double jump was active, drawn as debug
    /// lines; it is only allocated in Start when DebugPlayerPositions is set.
    /// </summary>
    private List<KeyValuePair<Vector3, bool>> previousPositions;
    public LayerMask LayersToAttack;
    /// <summary>
    /// Attack reach ahead of the player along x; UpdateAttack searches twice this distance and then
    /// keeps only targets within it.
    /// </summary>
    public float HorizontalAttackDistance = 20f;
    /// <summary>
    /// Largest allowed height difference between the player and an attack target.
    /// </summary>
    public float VerticalAttackDistance = 3f;
    /// <summary>
    /// Target picked by UpdateAttack, kept until the animation's Attack event destroys it and
    /// clears it.
    /// </summary>
    public GameObject attackTarget;

    public RW_Player_Movement() {
    }

    public override void Start() {
        this.player = RW_PlayerManager.Player;
        this.jump.InitFromSettings(this.player.jumpSettings);
        // Only these two layers are searched by the overlap sphere in UpdateAttack.
        this.LayersToAttack = 1 << LayerMask.NameToLayer("DestructibleWalls") | 1 << LayerMask.NameToLayer("Explosives");
        // Reset reads this.player, so it must come after the player is assigned.
        this.Reset();
        if (this.DebugPlayerPositions && this.previousPositions == null) {
            this.previousPositions = new List<KeyValuePair<Vector3, bool>>(300);
        }
    }

    public override void Reset() {
        if (this.movement != null) {
            this.movement.Reset();
        }
        if (this.jump != null) {
            this.jump.Reset();
        }
        if (this.DebugPlayerPositions && this.previousPositions != null) {
            this.previousPositions.Clear();
        }
        this.player.currentFallToDeathTime = 0f;
    }

    public override void OnAIKilled(GameObject gameObject, DeathReason reason) {
        RW_AI_Base ai = gameObject.GetComponent<RW_AI_Base>();
        if (ai.playerBounces && this.ValidateBounceReason(reason)) {
            // The player bounces only while airborne, and only when the enemy is at or below the
            // player or at most 3.5 units above; e.g. player y 10 and enemy y 12 gives heightAbove
            // 2 and bounces, while enemy y 14 gives 4 and does not.
            bool enemyAtOrBelow = ai.transform.position.y <= this.player.transform.position.y;
            float heightAbove = ai.transform.position.y - this.player.transform.position.y;
            bool enemySlightlyAbove = heightAbove >= 0f && heightAbove < 3.5f;
            if (!this.player.characterController.isGrounded && (enemyAtOrBelow || enemySlightlyAbove)) {
                this.PerformBounce(ai);
            }
        }
    }

    private bool ValidateBounceReason(DeathReason reason) {
        // Only touch kills and hits from above make the player bounce.
        return reason == DeathReason.DeathTouch || reason == DeathReason.HitFromAbove;
    }

    public override void OnHitObject(ControllerColliderHit hit) {
        if (!this.player.characterController.isGrounded) {
            return;
        }
        if (hit.collider.isTrigger) {
            return;
        }
        // The dot product with the right axis is 1 only when the move direction points straight
        // along +x, so the bounce animation fires only for a head-on hit while moving right on the
        // ground.
        float alongX = Vector3.Dot(hit.moveDirection, Vector3.right);
        if (Mathf.Approximately(alongX, 1f)) {
            this.player.animationManager.TriggerBounce();
        }
    }

    public override void OnDeath() {
    }

    public override void OnDamage() {
        if (!this.player.characterController.isGrounded) {
            return;
        }
    }

    public override void OnAnimationEvent(string eventName) {
        // Applies the kill to the target chosen in UpdateAttack: AI get a DeathTouch death;
        // otherwise the destruction message goes to the forward marker's object, or to the target
        // itself.
        if (eventName != null && eventName == "Attack" && this.attackTarget != null) {
            RW_AI_CollisionHandling collisionHandling = this.attackTarget.GetComponentInChildren<RW_AI_CollisionHandling>();
            if (collisionHandling != null) {
                collisionHandling.HandlePlayerCausedDeath(DeathReason.DeathTouch);
            } else {
                RW_DestructionForwardMarker forwardMarker = this.attackTarget.gameObject.GetComponent<RW_DestructionForwardMarker>();
                if (forwardMarker) {
                    forwardMarker.forwardObject.BroadcastMessage("OnRadialDestruction", DeathReason.DeathTouch, SendMessageOptions.DontRequireReceiver);
                } else {
                    this.attackTarget.BroadcastMessage("OnRadialDestruction", DeathReason.DeathTouch, SendMessageOptions.DontRequireReceiver);
                }
            }
            // Cleared so each Attack event destroys at most one target and a stale target is not
            // hit again.
            this.attackTarget = null;
        }
    }

    public override bool CanTransform() {
        // Transformations are only allowed on the ground and outside an attack.
        return this.player.characterController.isGrounded && !this.player.animationManager.IsAttacking;
    }

    private void UpdateDebug() {
        if (this.DebugPlayerPositions) {
            // The list was created with capacity 300, so the trail is wiped and restarted once it
            // holds 300 entries, and the capacity never grows.
            if (this.previousPositions.Count >= this.previousPositions.Capacity) {
                this.previousPositions.Clear();
            }
            this.previousPositions.Add(new KeyValuePair<Vector3, bool>(this.player.transform.position, this.player.animationManager.DoubleJump));
        }
    }

    private void UpdateDebugEnd() {
        if (this.DebugPlayerPositions) {
            // Segments starting at a point recorded during a double jump are drawn green; all
            // others are red.
            for (int i = 0; i < this.previousPositions.Count - 1; i++) {
                if (this.previousPositions[i].Value) {
                    Debug.DrawLine(this.previousPositions[i].Key, this.previousPositions[i + 1].Key, Color.green);
                } else {
                    Debug.DrawLine(this.previousPositions[i].Key, this.previousPositions[i + 1].Key, Color.red);
                }
            }
        }
    }

    public override void Update() {
        this.UpdateDebug();
        // Gravity runs before input, so a jump pressed this frame replaces the gravity-adjusted
        // velocity rather than being reduced by it.
        this.ApplyGravity();
        this.HandleInput();
        // While a bounce is pending, the frame's normal movement and attack search are skipped.
        if (this.player.animationManager.Bouncing) {
            this.UpdateBounce();
        } else {
            this.ProcessMovement();
            this.UpdateAttack();
        }
        this.UpdateDebugEnd();
    }

    public override void Stopped() {
        this.Reset();
    }

    public virtual void HandleInput() {
        // No input is read while a pausing tutorial dialog is shown or the world is paused.
        if (RW_TutorialDialog.CurrentDialog != null && RW_TutorialDialog.CurrentDialog.pauseType != RW_TutorialDialog.PauseType.None) {
            return;
        }
        if (RW_WorldLoad.IsPaused) {
            return;
        }
        // Outside iPhone builds, input comes from the mouse and named buttons; on iPhone only the
        // first touch is read.
        if (Application.platform != RuntimePlatform.IPhonePlayer) {
            if (Input.GetMouseButton(0)) {
                // Mouse y is flipped to a top-origin coordinate for the exclusion zone test; a
                // press inside any zone swallows all input for this frame, boost included.
                Vector2 mousePoint = new Vector2(Input.mousePosition.x, Screen.currentResolution.height - Input.mousePosition.y);
                InputZones[] touchExclusionZones = this.player.TouchExclusionZones.ToArray();
                for (int i = 0; i < touchExclusionZones.Length; i++) {
                    InputZones zone = touchExclusionZones[i];
                    if (zone.Contains(mousePoint)) {
                        return;
                    }
                }
            }
            if (Input.GetButtonDown("Boost")) {
                RW_PlayerManager.Player.ExecuteBoost();
            }
            if (Input.GetButtonDown("Jump")) {
                // The press time is stored so that a later release can measure how long the jump
                // was held.
                this.jump.jumpStartTime = Time.time;
                this.Jump();
            } else if (this.player.jumpSettings.PressureSensitiveJumpEnabled && Input.GetButtonUp("Jump")) {
                float jumpDuration = Time.time - this.jump.jumpStartTime;
                this.movement.verticalVelocity *= this.CalculateVerticalSpeedDropoff(jumpDuration);
            }
        } else if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            Vector2 touchPoint = touch.position;
            // Touch y is flipped to top-origin before the exclusion zone test, as on the mouse
            // path.
            touchPoint.y = Screen.currentResolution.height - touchPoint.y;
            InputZones[] touchExclusionZones = this.player.TouchExclusionZones.ToArray();
            for (int j = 0; j < touchExclusionZones.Length; j++) {
                InputZones zone = touchExclusionZones[j];
                if (zone.Contains(touchPoint)) {
                    return;
                }
            }
            // A beginning touch acts as the jump press and an ending touch as the release,
            // mirroring the button path.
            if (touch.phase == TouchPhase.Began) {
                this.jump.jumpStartTime = Time.time;
                this.Jump();
            } else if (this.player.jumpSettings.PressureSensitiveJumpEnabled && touch.phase == TouchPhase.Ended) {
                float jumpDuration = Time.time - this.jump.jumpStartTime;
                this.movement.verticalVelocity *= this.CalculateVerticalSpeedDropoff(jumpDuration);
            }
        }
    }

    private void ApplyGravity() {
        // The previous frame's value is saved before gravity changes it.
        this.movement.lastVerticalVelocity = this.movement.verticalVelocity;
        if (this.player.characterController.isGrounded) {
            // On the ground the velocity is set to one frame of gravity instead of accumulating,
            // so it stays a small downward push; e.g. Gravity 20 at 60 fps gives about -0.33.
            this.movement.verticalVelocity = -this.player.movementSettings.Gravity * Time.deltaTime;
        } else {
            this.movement.verticalVelocity -= this.player.movementSettings.Gravity * Time.deltaTime;
        }
        // Falling speed is capped at TerminalVelocity; CheckForDeathFall relies on the velocity
        // reaching exactly this cap.
        this.movement.verticalVelocity = Mathf.Max(this.movement.verticalVelocity, -this.player.movementSettings.TerminalVelocity);
    }

    private void UpdateBounce() {
        // The bounce flag is cleared first, so this push-back runs for a single frame per bounce.
        this.player.animationManager.ResetBounce();
        Vector3 startPosition = this.player.transform.position;
        // Moves 2 units against the travel direction and 0.5 units down, with no deltaTime
        // scaling, then restores the starting z so depth does not change.
        this.player.characterController.Move(this.movement.direction * -2f + new Vector3(0f, -0.5f, 0f));
        Vector3 movedPosition = this.player.transform.position;
        this.player.transform.position = new Vector3(movedPosition.x, movedPosition.y, startPosition.z);
    }

    private void CheckForSlam(Vector3 moveVector) {
        // Slams are only considered after 0.1 s in the air.
        if (this.player.animationManager.TimeInAir < 0.1f) {
            return;
        }
        if (RW_PlayerManager.Instance.EnableSlam && !this.player.animationManager.IsSlaming && !this.player.animationManager.DoubleJump) {
            int mask = 1 << LayerMask.NameToLayer("PlayerTriggers");
            // Casts 10 units along this frame's movement against PlayerTriggers colliders; the
            // first trigger that belongs to an AI the player does not bounce on starts a slam.
            RaycastHit[] hits = Physics.RaycastAll(this.player.transform.position, moveVector.normalized, 10f, mask);
            foreach (RaycastHit hit in hits) {
                if (hit.collider != null && hit.collider.isTrigger) {
                    RW_AI_CollisionHandling collisionHandling = hit.collider.gameObject.GetComponent<RW_AI_CollisionHandling>();
                    if (collisionHandling != null) {
                        RW_AI_Base ai = collisionHandling.RootObject.GetComponent<RW_AI_Base>();
                        if (ai != null) {
                            if (!ai.playerBounces) {
                                this.player.animationManager.PerformSlam(-1);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    private void CheckForDeathFall() {
        // Counting only starts once the fall reaches the terminal-speed cap and no death fall is
        // flagged yet.
        if (this.movement.verticalVelocity <= -this.player.movementSettings.TerminalVelocity && !this.movement.fallingToDeath) {
            Vector3 center = this.player.characterController.transform.position;
            Vector3 direction = this.player.characterController.velocity.normalized;
            RaycastHit raycastHit;
            // Nothing within 50 units along the current velocity means no ground ahead. The timer
            // grows by deltaTime each such frame. Once it reaches fallToDeathMaxTime, the death
            // fall is flagged and its sound plays once, because the flag blocks this branch
            // afterwards.
            if (!Physics.Raycast(center, direction, out raycastHit, 50f)) {
                if (this.player.currentFallToDeathTime >= this.player.fallToDeathMaxTime) {
                    this.movement.fallingToDeath = true;
                    AudioSource.PlayClipAtPoint(this.player.fallToDeathClip, this.player.transform.position);
                }
                this.player.currentFallToDeathTime += Time.deltaTime;
            }
        }
    }

    private void ProcessMovement() {
        // The move combines the horizontal direction times MoveSpeed with the vertical velocity,
        // all scaled by deltaTime.
        Vector3 moveVector = this.movement.direction * this.player.movementSettings.MoveSpeed + new Vector3(0f, this.movement.verticalVelocity, 0f);
        moveVector *= Time.deltaTime;
        this.player.lastMoveVector = moveVector;
        this.movement.lastCollisionFlags = this.player.characterController.Move(moveVector);
        // Hitting a ceiling damps upward speed the same way an early jump release does.
        if ((this.movement.lastCollisionFlags & CollisionFlags.Above) != 0) {
            float jumpDuration = Time.time - this.jump.jumpStartTime;
            this.movement.verticalVelocity *= this.CalculateVerticalSpeedDropoff(jumpDuration);
        }
        this.player.animationManager.UpdateMovement(this.player.characterController.isGrounded, this.movement.verticalVelocity);
        if (this.player.characterController.isGrounded) {
            // lastTimeGrounded is refreshed on every grounded frame, so this measures the last
            // airborne stretch; landing effects play only after more than 0.3 s in the air.
            float timeInAir = Time.time - this.lastTimeGrounded;
            if (!this.wasGrounded && timeInAir > 0.3f) {
                RW_FXPool.Instance.ActivateFX(this.player.LandPoofFXName, this.player.transform.position, Quaternion.identity, this.player.transform);
                RW_WorldLoad.PlayerSoundHandler.PlayLandSound();
            }
            // Touching ground cancels any death fall and resets its timer.
            this.movement.fallingToDeath = false;
            this.player.currentFallToDeathTime = 0f;
            this.lastTimeGrounded = Time.time;
        } else {
            this.player.animationManager.TimeInAir = Time.time - this.lastTimeGrounded;
            if (Time.timeScale >= 0f) {
                this.CheckForSlam(moveVector);
            }
            this.CheckForDeathFall();
        }

        // Stored last, so the next call compares against this frame's result.
        this.wasGrounded = this.player.characterController.isGrounded;
    }

    private void UpdateAttack() {
        if (!this.player.ShouldAttack) {
            return;
        }
        if (this.player.animationManager.IsAttacking) {
            return;
        }
        if (this.player.characterController.isGrounded) {
            // Candidates come from two sources: an overlap sphere of radius twice
            // HorizontalAttackDistance on the attack layers, and activation objects between the
            // player's x and x plus twice that distance.
            List<RW_Activation_Object> objectsInRange = RW_Activation_Manager.GetObjectsInRange(this.player.transform.position.x, this.player.transform.position.x + this.HorizontalAttackDistance * 2f);
            List<GameObject> candidates = new List<GameObject>();
            Collider[] colliders = Physics.OverlapSphere(this.player.transform.position, this.HorizontalAttackDistance * 2f, this.LayersToAttack.value);
            foreach (Collider collider in colliders) {
                RW_DestructionForwardMarker forwardMarker = collider.gameObject.GetComponent<RW_DestructionForwardMarker>();
                if (forwardMarker != null) {
                    candidates.Add(forwardMarker.gameObject);
                } else {
                    candidates.Add(collider.gameObject);
                }
            }
            foreach (RW_Activation_Object activationObject in objectsInRange) {
                if (activationObject != null) {
                    candidates.Add(activationObject.ActivationObject);
                }
            }
            // The first candidate in list order that passes every check becomes the target. It
            // must be active, have no close-call, pain or spike component, lie within 1 unit in z,
            // be strictly ahead and within HorizontalAttackDistance in x, and be within
            // VerticalAttackDistance in y. E.g. with 20 and 3, dx 15 and dy 2 qualifies but dx 25
            // does not.
            foreach (GameObject candidate in candidates) {
                if (candidate != null) {
                    if (candidate.gameObject.activeInHierarchy) {
                        if (candidate.GetComponent<RW_CloseCallVolume>() == null) {
                            if (candidate.GetComponent<RW_PainVolume>() == null) {
                                if (candidate.GetComponent<RW_SpikeTrap>() == null) {
                                    float depthOffset = candidate.transform.position.z - this.player.transform.position.z;
                                    if (Mathf.Abs(depthOffset) <= 1f) {
                                        float distanceAhead = candidate.transform.position.x - this.player.transform.position.x;
                                        if (distanceAhead > 0f) {
                                            float heightOffset = Mathf.Abs(candidate.transform.position.y - this.player.transform.position.y);
                                            if (heightOffset <= this.VerticalAttackDistance && distanceAhead <= this.HorizontalAttackDistance) {
                                                this.attackTarget = candidate;
                                                this.player.animationManager.PerformAttack(-1);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
        }
    }

    private float CalculateJumpVerticalSpeed(float targetJumpHeight) {
        // Launch speed for a given apex height under constant gravity, v = sqrt(2gh); e.g. height
        // 3 with Gravity 24 gives 12.
        return Mathf.Sqrt(2f * targetJumpHeight * this.player.movementSettings.Gravity);
    }

    private float CalculateVerticalSpeedDropoff(float jumpDuration) {
        // Only an upward single jump released before MinJumpDuration is scaled; otherwise the
        // factor is 1. The factor runs linearly from MaxJumpVelReduction at zero duration to 1 at
        // MinJumpDuration; e.g. 0.5 and 0.2 s with a release at 0.1 s gives 0.75.
        if (this.movement.verticalVelocity > 0f && !this.player.animationManager.DoubleJump) {
            if (jumpDuration < this.player.jumpSettings.MinJumpDuration) {
                return Mathf.Lerp(this.player.jumpSettings.MaxJumpVelReduction, 1f, jumpDuration / this.player.jumpSettings.MinJumpDuration);
            }
        }
        return 1f;
    }

    private void Jump() {
        // Allows a ground jump, or a late jump within MaxJumpOffPlatformTime of leaving the
        // ground; otherwise one double jump if enabled and not already used.
        if (this.player.characterController.isGrounded) {
            this.PerformJump();
        } else if (Time.time - this.lastTimeGrounded < this.player.jumpSettings.MaxJumpOffPlatformTime) {
            this.PerformJump();
        } else if (this.player.jumpSettings.DoubleJumpEnabled && !this.player.animationManager.DoubleJump) {
            this.PerformDoubleJump();
        }
    }

    private void PerformDoubleJump() {
        // The global EnableDoubleJump switch can veto the double jump; unlike PerformJump, it
        // leaves lastStartHeight unchanged.
        if (!RW_PlayerManager.Instance.EnableDoubleJump) {
            return;
        }
        RW_FXPool.Instance.ActivateFX(this.player.LandPoofFXName, this.player.transform.position, Quaternion.identity, this.player.transform);
        RW_WorldLoad.PlayerSoundHandler.PlayDoubleJumpSound();
        this.movement.fallingToDeath = false;
        this.movement.verticalVelocity = this.CalculateJumpVerticalSpeed(this.jump.CurrentDoubleJumpHeight);
        this.movement.thisJumpVelocity = this.movement.verticalVelocity;
        this.player.animationManager.PerformDoubleJump();
        RW_Stats.Stats.LevelStats.GiveDoubleJump();
    }

    private void PerformJump() {
        // The global EnableJump switch is checked before any effect, sound or velocity change.
        if (!RW_PlayerManager.Instance.EnableJump) {
            return;
        }
        RW_FXPool.Instance.ActivateFX(this.player.LandPoofFXName, this.player.transform.position, Quaternion.identity, this.player.transform);
        RW_WorldLoad.PlayerSoundHandler.PlayJumpSound();
        this.movement.fallingToDeath = false;
        this.jump.lastStartHeight = this.player.characterController.transform.position.y;
        this.movement.verticalVelocity = this.CalculateJumpVerticalSpeed(this.jump.CurrentJumpHeight);
        this.movement.thisJumpVelocity = this.movement.verticalVelocity;
        this.player.animationManager.PerformJump();
        RW_Stats.Stats.LevelStats.GiveJump();
    }

    private void PerformBounce(RW_AI_Base ai) {
        // An enemy bounce launches like a jump to CurrentBounceHeight, but ignores the EnableJump
        // switch and plays no take-off effect.
        this.movement.fallingToDeath = false;
        this.jump.lastStartHeight = this.player.characterController.transform.position.y;
        this.movement.verticalVelocity = this.CalculateJumpVerticalSpeed(this.jump.CurrentBounceHeight);
        this.movement.thisJumpVelocity = this.movement.verticalVelocity;
        this.player.animationManager.PerformVerticalBounce();
        RW_PlayerManager.PlayerDidBounced(ai.name);
        RW_WorldLoad.PlayerSoundHandler.PlayJumpSound();
    }
}
