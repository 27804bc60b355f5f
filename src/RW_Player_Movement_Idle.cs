/*
 * Holds the player in place at the start or end of a level. Start plays the level-start or
 * level-end animation, dismisses a compass ally if one exists at the end, disables the boost
 * button and freezes AI; Stopped restores both and stops the idle animation. Each Update pulls an
 * airborne controller down. At the level start it moves into the idle animation once the start
 * animation is over, while at the end it returns to basic movement after ResetDelay seconds when
 * ResetAfterDelay is set.
 */
using System;
using UnityEngine;

public class RW_Player_Movement_Idle : RW_Player_Movement_Base {
    public bool IsEndGame;
    public float ResetDelay = 1.2f;
    public bool ResetAfterDelay = true;
    private float CurrentDelayLeft;
    private RW_Player player;

    public RW_Player_Movement_Idle() {
    }

    public override void Reset() {
    }

    public override void Start() {
        this.CurrentDelayLeft = this.ResetDelay;
        this.player = RW_PlayerManager.Player;
        if (this.IsEndGame) {
            RW_DrDodo_Compass compass = UnityEngine.Object.FindObjectOfType(typeof(RW_DrDodo_Compass)) as RW_DrDodo_Compass;
            if (compass != null) {
                compass.DismissAlly(null);
            }
            this.player.animationManager.PerformLevelEnd();
            if (this.player is RW_Player_LittleBurt) {
                this.player.StartCoroutine("PlayEndGameEmoteSound");
            }
        } else {
            this.player.animationManager.PerformLevelStart();
        }
        RW_PlayerManager.BoostButtonDisabled = true;
        RW_AI_Base.MovementFrozen = true;
    }

    public override void Update() {
        if (!this.player.characterController.isGrounded) {
            // Moves a full unit down per frame, not scaled by deltaTime, to settle the player onto
            // the ground.
            this.player.characterController.Move(Vector3.down);
        }
        if (this.IsEndGame) {
            if (this.ResetAfterDelay) {
                // The countdown is checked before it is decreased, so the reset happens on the
                // first frame that begins with no delay left, e.g. just after 1.2 s for the
                // default.
                if (this.CurrentDelayLeft <= 0f) {
                    this.player.animationManager.StopIdle();
                    this.player.ResetToBasicMovement();
                }
                this.CurrentDelayLeft -= Time.deltaTime;
            }
        } else if (!this.player.animationManager.IsInIdle && !this.player.animationManager.IsInLevelStart) {
            this.player.animationManager.PerformIdle();
        }
    }

    public override void Stopped() {
        RW_AI_Base.MovementFrozen = false;
        RW_PlayerManager.BoostButtonDisabled = false;
        this.player.animationManager.StopIdle();
    }

    public override void OnAIKilled(GameObject gameObject, DeathReason reason) {
    }

    public override void OnHitObject(ControllerColliderHit hit) {
    }

    public override void OnDeath() {
    }

    public override void OnDamage() {
    }

    public override void OnAnimationEvent(string eventName) {
    }

    public override bool CanTransform() {
        return false;
    }
}
