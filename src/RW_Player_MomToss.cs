/*
 * Runs the mom toss boost as a state machine stepped from Update. Start spawns the mom off screen,
 * and MomEntry idles the player. While aiming, holding a touch or the mouse button charges the
 * range and the pointer sets the launch angle. In flight, the player follows a projectile arc
 * until they land or hit a ceiling. Only the public callbacks MOMTransitionCompleted, TossPlayer
 * and MOMTossComplete move the state past entry, aiming and flight, and SetupMom hands this
 * instance to the mom behaviour as playerMovement.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

[Serializable]
public class RW_Player_MomToss : RW_Player_Movement_Base {
    /// <summary>
    /// The states run in declaration order, and each one after Start is entered only through a
    /// callback or a transition in Update.
    /// </summary>
    private enum State {
        Start,
        MomEntry,
        PlayerAiming,
        MovingToTarget,
        Finished,
    }

    /// <summary>
    /// Only lastCollisionFlags is used here, to detect a ceiling hit during flight.
    /// </summary>
    public MovementController movement = new MovementController();
    State mState;
    GameObject particle;
    public RW_Player player;
    int MyRank;
    BoostInformation.RankData MyRankData;

    /// <summary>
    /// The mom's target is the player's position shifted by this offset, which by default is 15
    /// units toward -x and 1.5 up.
    /// </summary>
    public Vector3 TargetPositonOffset = new Vector3(-15f, 1.5f, 0);
    /// <summary>
    /// The same value sets the launch speed and the per-frame fall of vertical speed, so the arc
    /// lands at the charged range.
    /// </summary>
    public float Gravity = 10f;

    /// <summary>
    /// Charge grows at MaxRange / MaxChargeTime per second. With 3.0 / 2.5 that is 1.2 units per
    /// second, so the meter fills after 2.5 s held.
    /// </summary>
    public float MaxChargeTime = 2.5f;
    public float MaxRange = 3.0f;
    /// <summary>
    /// This is in degrees and caps every launch angle from CalcLaunchAngle.
    /// </summary>
    public float MaximumAngle = 88f;
    public bool DebugDraw = true;

    GameObject MomObject;
    RW_Mom_MomTossBehavior MomTossBehavior;

    Vector3 aimPoint;
    /// <summary>
    /// This holds the charged range, kept between 0 and MaxRange, and serves as the horizontal
    /// distance in the launch speed formula.
    /// </summary>
    float currentRange;
    /// <summary>
    /// Seconds spent in flight, counted from 0 and advanced only by MovePlayer.
    /// </summary>
    float currentTime;
    Vector3 initialVelocity;
    /// <summary>
    /// GetMouseButtonDown and GetMouseButtonUp fire for one frame only, so this flag carries the
    /// held state between them.
    /// </summary>
    bool mouseDown = false;

    /// <summary>
    /// Stored in radians. Comparisons against MaximumAngle convert it back with Rad2Deg.
    /// </summary>
    float launchAngle;

    public override void Reset() {
        // toss doesn't need to do anything
    }

    public override void OnAIKilled(GameObject gameObject, DeathReason reason) {
        // toss doesn't need to do anything
    }

    public override void OnHitObject(ControllerColliderHit hit) {
        // toss doesn't need to do anything
    }

    public override void OnDeath() {
        // toss doesn't need to do anything
    }

    public override void OnDamage() {
        // toss doesn't need to do anything
    }

    public override void OnAnimationEvent(string eventName) {
        // toss doesn't need to do anything
    }

    public override bool CanTransform() {
        return false;
    }


    public override void Start() {
        player = RW_PlayerManager.Player;

        // MyRankData is kept because Stopped reads the same modifier to undo the matching effect.
        MyRankData = BoostInformation.GetRankAndData(Boost.MomToss, out MyRank);
        RW_Log.Log("Mom Toss Triggered @ Rank: " + MyRank + " data: " + MyRankData);

        //if this boosts end state should be death touch
        if (MyRankData.ModifierBoolValue("KillEnemies") == true) {
            player.EnableCollision(true, false);
            RW_PlayerManager.EnableEffect(EffectFlag.DeathTouch);
        } else {
            player.EnableCollision(false);
            RW_PlayerManager.EnableEffect(EffectFlag.Invulnerable);
        }
    }

    public override void Stopped() {
        player.EnableCollision(true);
        player.SendMessage("OnBoostTerminated", null, SendMessageOptions.DontRequireReceiver);

        if (MyRankData.ModifierBoolValue("KillEnemies") == true) {
            RW_PlayerManager.DisableEffect(EffectFlag.DeathTouch);
        } else {
            RW_PlayerManager.DisableEffect(EffectFlag.Invulnerable);
        }

        // The one-second delay keeps the mom object in the scene briefly after the boost ends.
        GameObject.Destroy(MomObject, 1.0f);
    }

    public override void Update() {
        switch (mState) {
            case State.Start:
                // This runs once, because the state moves to MomEntry on the same frame.
                SetupMom();

                mState = State.MomEntry;
                break;

            case State.MomEntry:
                // Repeats every frame until MOMTransitionCompleted switches to aiming.
                RW_PlayerManager.Player.animationManager.PerformTossIdle();
                break;

            // wait for the player to aim
            case State.PlayerAiming: {
                    PickAimPoint();
                    break;
                }

            // throw the player
            case State.MovingToTarget: {
                    MovePlayer();
                    break;
                }

            case State.Finished:
                player.animationManager.StopIdle();
                player.ResetToBasicMovement();
                break;
        }
    }

    void SetupMom() {
        //create moms visuals
        //gotta figure mom off screen position that will bring her on for the  entrance
        Vector3 screenPosition = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
        Vector3 momPosition = screenPosition + new Vector3(-10f, 10, 0);

        MomObject = RW_ResourceLoader.Instance.InstantiateResource("MOMToss", momPosition, player.transform.rotation);
        // Spawned inactive while its behaviour's fields are filled in.
        MomObject.SetActive(false);
        MomTossBehavior = MomObject.GetComponent<RW_Mom_MomTossBehavior>();
        MomTossBehavior.playerMovement = this;
        MomTossBehavior.targetPosition = player.transform.position + TargetPositonOffset;
        MomTossBehavior.TransitionMomOn();
    }

    void PickAimPoint() {
        //will cross MaxRange over MaxChargeTime (in seconds) for current max range
        float ChargeTraveled = (MaxRange / MaxChargeTime) * Time.deltaTime;

        // Touch input takes priority, and the mouse is read only when there are no touches.
        if (Input.touchCount > 0) {
            Touch thisTouch = Input.GetTouch(0);
            Vector3 inputPosition = Camera.main.ScreenToWorldPoint(thisTouch.position);
            inputPosition.z = 0;
            if (thisTouch.phase == TouchPhase.Began) {
                currentRange = 0;
                MomTossBehavior.ToggleChargeUp(true);
                RW_HUDMomMeter.MomMeter.ShowHUD(true);
            } else if (thisTouch.phase == TouchPhase.Stationary || thisTouch.phase == TouchPhase.Moved) {
                // Clamped at MaxRange. Once full, the charge-up effect is swapped for the looping
                // one on every frame the touch is held.
                currentRange = Mathf.Min(currentRange + ChargeTraveled, MaxRange);

                if (currentRange >= MaxRange) {
                    MomTossBehavior.ToggleChargeUp(false);
                    MomTossBehavior.ToggleChargeLoop(true);
                }

                RW_HUDMomMeter.MomMeter.SetFillPercent(currentRange / MaxRange);
            } else if (thisTouch.phase == TouchPhase.Ended) {
                MomTossBehavior.ToggleChargeLoop(false);
                RW_HUDMomMeter.MomMeter.ShowHUD(false);

                //let's throw the player
                launchAngle = CalcLaunchAngle(player.transform.position, player.transform.forward, inputPosition);
                launchAngle = launchAngle * Mathf.Deg2Rad;
                MomTossBehavior.OnTossStart();
            }

            // The meter follows the pointer only while the angle is within MaximumAngle.
            if ((launchAngle * Mathf.Rad2Deg) <= MaximumAngle) {
                RW_HUDMomMeter.MomMeter.SetPositionOnScreen(Input.mousePosition);
            }
        } else {
            Vector3 inputPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            inputPosition.z = 0;

            if (DebugDraw == true) {
                Debug.DrawRay(player.transform.position, player.transform.forward * 10, Color.green);
                Debug.DrawRay(player.transform.position, (inputPosition - player.transform.position).normalized * 10, Color.cyan);
            }

            if (Input.GetMouseButtonDown(0) == true) {
                mouseDown = true;
                currentRange = 0;
                MomTossBehavior.ToggleChargeUp(true);
                RW_HUDMomMeter.MomMeter.ShowHUD(true);
            } else if (Input.GetMouseButtonUp(0) == true) {
                mouseDown = false;
                MomTossBehavior.ToggleChargeLoop(false);
                RW_HUDMomMeter.MomMeter.ShowHUD(false);

                //let's throw the player
                launchAngle = CalcLaunchAngle(player.transform.position, player.transform.forward, inputPosition);
                launchAngle = launchAngle * Mathf.Deg2Rad;
                MomTossBehavior.OnTossStart();
            }

            if (mouseDown == true) {
                currentRange = Mathf.Min(currentRange + ChargeTraveled, MaxRange);

                if (currentRange >= MaxRange) {
                    MomTossBehavior.ToggleChargeUp(false);
                    MomTossBehavior.ToggleChargeLoop(true);
                }

                launchAngle = CalcLaunchAngle(player.transform.position, player.transform.forward, inputPosition);
                launchAngle = launchAngle * Mathf.Deg2Rad;

                RW_HUDMomMeter.MomMeter.SetFillPercent(currentRange / MaxRange);
            }
            if ((launchAngle * Mathf.Rad2Deg) <= MaximumAngle) {
                RW_HUDMomMeter.MomMeter.SetPositionOnScreen(Input.mousePosition);
            }
        }
    }

    /// <summary>
    /// Returns degrees. It takes the angle between forward and the direction to the target, capped
    /// at MaximumAngle. A target below the base gives 0, for a flat throw. Otherwise a target at
    /// lower x gives MaximumAngle. For example, with forward (1,0,0), a target offset (5,5) gives
    /// 45, (-3,2) gives 88, and (5,-1) gives 0, because the y check comes first.
    /// </summary>
    float CalcLaunchAngle(Vector3 basePosition, Vector3 forward, Vector3 targetPosition) {
        float ourLaunchAngle = Vector3.Angle(forward, (targetPosition - basePosition).normalized);
        ourLaunchAngle = Mathf.Min(MaximumAngle, ourLaunchAngle);

        if (targetPosition.y < basePosition.y) {
            ourLaunchAngle = 0;
        } else if (targetPosition.x < basePosition.x) {
            ourLaunchAngle = MaximumAngle;
        }
        return ourLaunchAngle;
    }

    /// <summary>
    /// Entered aiming from the mom entry state.
    /// </summary>
    public void MOMTransitionCompleted() {
        mState = State.PlayerAiming;
    }

    public void MOMTossComplete() {
        mState = State.Finished;
    }

    /// <summary>
    /// Starts flight. From now on MovePlayer runs each frame.
    /// </summary>
    public void TossPlayer() {
        player.animationManager.PerformCannonShoot();

        mState = State.MovingToTarget;
        AudioSource.PlayClipAtPoint(player.CannonClip, player.transform.position);
    }

    public void MovePlayer() {
        //gotta calc the initial velocity
        float launchSpeed;

        // For an angle above 0, range R = v²·sin2θ / g, so v = √(R·g / sin2θ). For example, R=3,
        // g=10 and θ=45° give v = √30 ≈ 5.48.
        float rangeTimesGravity = currentRange * Gravity;
        float sinTwiceAngle = Mathf.Sin(2f * launchAngle);

        if (launchAngle > 0) {
            launchSpeed = Mathf.Sqrt(rangeTimesGravity / sinTwiceAngle);
        } else {
            // For a zero angle the throw is horizontal from height y, taken as world y. Then R =
            // v·√(2y/g), so v = R·√(g / 2y). For example, R=3, g=10 and y=5 give v = 3.
            float rangeSquaredTimesGravity = rangeTimesGravity * currentRange;
            launchSpeed = Mathf.Sqrt(rangeSquaredTimesGravity / (currentRange * sinTwiceAngle + 2 * player.transform.position.y * Mathf.Cos(launchAngle) * Mathf.Cos(launchAngle)));
        }

        Vector3 velocity = Vector3.zero;

        velocity.x = launchSpeed * Mathf.Cos(launchAngle);
        // Horizontal speed stays constant while vertical speed falls linearly with flight time. In
        // the 45° example, vy = 3.87 − 10t.
        velocity.y = (launchSpeed * Mathf.Sin(launchAngle)) - (Gravity * currentTime);

        movement.lastCollisionFlags = player.characterController.Move(velocity * Time.deltaTime);

        // Landing or hitting a ceiling ends the flight. OnTossComplete is called on each such
        // frame until the state changes.
        if (player.characterController.isGrounded == true || (movement.lastCollisionFlags & CollisionFlags.Above) != 0) {
            MomTossBehavior.OnTossComplete();
        }

        // This is advanced after the move, so the first flight frame uses t = 0.
        currentTime += Time.deltaTime;
    }
}
