/*
 * Drives the big form's ground slam. Start points movement straight down, enables the DeathTouch
 * effect, reads the slam radius for the current rank and finds the landing point. Update drops the
 * controller at a fixed speed and switches to the slam animation near the landing point or on
 * touching ground, freezing AI movement. The animation's GroundSlam event plays the rank's effect
 * and destroys everything in range, and GroundSlamFinished returns to basic movement; Stopped
 * unfreezes AI and removes DeathTouch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RW_Player_Movement_BigBurtGroundSlam : RW_Player_Movement_Base {
    public RW_Player_BigBurt player;
    /// <summary>
    /// Fall speed in units per second, applied along movement.direction in each Update.
    /// </summary>
    public float movementSpeed = 360f;
    public MovementController movement = new MovementController();
    private RaycastHit hitInfo;
    /// <summary>
    /// Slam reach; the default is replaced in Start by the rank's SlamDamageRadius.
    /// </summary>
    private float findObjectRange = 20f;

    public RW_Player_Movement_BigBurtGroundSlam() {
    }

    public override void Start() {
        this.player = (RW_PlayerManager.Player as RW_Player_BigBurt);
        this.movement.direction = Vector3.down;
        this.Reset();
        this.player.animationManager.ToGroundSlamPose();
        RW_PlayerManager.EnableEffect(EffectFlag.DeathTouch);
        BurtoutInformation.RankData rankData = RW_GameData.GameData.BurtoutInfo.rankData[RW_AppStartup.AppStartup.Settings.GetBurtoutRank()];
        this.findObjectRange = rankData.ModifierFloatValue("SlamDamageRadius");
        // The landing point, found on the platforms below as RW_Player_Movement_BigBurt.CanSlam finds it.
        Physics.Raycast(this.player.transform.position + new Vector3(0f, 5f, 0f), -this.player.transform.up, out this.hitInfo, 500f, 1 << LayerMask.NameToLayer("Platforms"));
    }

    public override void Reset() {
        this.movement.lastCollisionFlags = CollisionFlags.None;
    }

    public override void Update() {
        // The slam animation starts within 4 units of the landing point.
        float distanceToLanding = Vector3.Distance(this.hitInfo.point, this.player.transform.position);
        if (distanceToLanding <= 4f && !this.player.animationManager.IsInGroundSlam) {
            this.player.animationManager.ToGroundSlam();
            RW_AI_Base.MovementFrozen = true;
        }
        this.movement.lastCollisionFlags = this.player.characterController.Move(this.movement.direction * this.movementSpeed * Time.deltaTime);
        // Touching ground below also starts the slam if it has not begun; the IsInGroundSlam check
        // keeps either path from restarting it.
        if ((this.movement.lastCollisionFlags & CollisionFlags.Below) != 0 && !this.player.animationManager.IsInGroundSlam) {
            this.player.animationManager.ToGroundSlam();
            RW_AI_Base.MovementFrozen = true;
        }
    }

    public override void Stopped() {
        RW_AI_Base.MovementFrozen = false;
        RW_PlayerManager.DisableEffect(EffectFlag.DeathTouch);
    }

    public override void OnAIKilled(GameObject gameObject, DeathReason reason) {
    }

    public override void OnHitObject(ControllerColliderHit hit) {
    }

    public override void OnDamage() {
    }

    public override void OnDeath() {
    }

    /// <summary>
    /// Destroys one object: AI with a collision handler die with BigBurtSlam; otherwise the radial
    /// destruction message goes to the forward marker's object, or to the object itself.
    /// </summary>
    private void OnHitSomething(GameObject go) {
        RW_AI_CollisionHandling collisionHandling = go.GetComponentInChildren<RW_AI_CollisionHandling>();
        RW_DestructionForwardMarker forwardMarker = go.GetComponent<RW_DestructionForwardMarker>();
        if (collisionHandling != null) {
            collisionHandling.HandlePlayerCausedDeath(DeathReason.BigBurtSlam);
        } else if (forwardMarker != null) {
            forwardMarker.forwardObject.BroadcastMessage("OnRadialDestruction", DeathReason.BigBurtSlam, SendMessageOptions.DontRequireReceiver);
        } else {
            go.BroadcastMessage("OnRadialDestruction", DeathReason.BigBurtSlam, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void CheckOverlapHits(ref List<GameObject> alreadyHit) {
        // Catches every collider within the slam radius on any layer, skipping objects already hit
        // so none is destroyed twice.
        Collider[] colliders = Physics.OverlapSphere(this.player.transform.position, this.findObjectRange);
        foreach (Collider collider in colliders) {

            if (alreadyHit.Contains(collider.gameObject)) {
                continue;
            }
            this.OnHitSomething(collider.gameObject);
            alreadyHit.Add(collider.gameObject);
        }
    }

    private void CheckHits() {
        List<GameObject> hitObjects = new List<GameObject>();
        // AI are pre-filtered by x range, then kept only if their activation position lies within
        // the true radius; e.g. radius 20 keeps an offset of (12, 16, 0), length 20, but not (15,
        // 15, 0), about 21.2.
        List<RW_Activation_Object> aiInRange = RW_Activation_Manager.GetAIInRange(this.player.transform.position.x - this.findObjectRange, this.player.transform.position.x + this.findObjectRange);
        foreach (RW_Activation_Object activationObject in aiInRange) {
            Vector3 offset = this.player.transform.position - activationObject.ActivationPosition;
            if (offset.magnitude <= this.findObjectRange) {
                this.OnHitSomething(activationObject.ActivationObject);
                hitObjects.Add(activationObject.ActivationObject);
            }
        }
        // The AI already hit are passed on so the overlap pass skips them.
        this.CheckOverlapHits(ref hitObjects);
    }

    public override void OnAnimationEvent(string eventName) {
        if (eventName != null) {
            if (eventName == "GroundSlam") {
                BurtoutInformation.RankData rankData = RW_GameData.GameData.BurtoutInfo.rankData[RW_AppStartup.AppStartup.Settings.GetBurtoutRank()];
                RW_FXPool.Instance.ActivateFX(rankData.SlamFXName, this.player.transform.position, Quaternion.identity, this.player.transform);
                this.CheckHits();
                return;
            }
            if (eventName == "GroundSlamFinished") {
                this.player.ResetToBasicMovement();
                return;
            }
        }
    }

    public override bool CanTransform() {
        // No transformation may start during a slam.
        return false;
    }
}
