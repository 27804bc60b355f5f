/*
 * Plays the return from the big form: Start plays the transform-out sound and the FromBigBurt
 * animation. Update returns to basic movement once the animation stops transforming, and Stopped
 * unfreezes AI and reports BurtTransformDone.
 */
using UnityEngine;

public class RW_Player_Movement_BigBurtToBurt : RW_Player_Movement_Base {
    public RW_Player_Movement_BigBurtToBurt() {
    }

    public override void Reset() {
    }

    public override void Start() {
        RW_WorldLoad.PlayerSoundHandler.PlayTransformOutSound();
        RW_PlayerManager.Player.animationManager.FromBigBurt();
    }

    public override void Update() {
        if (!RW_PlayerManager.Player.animationManager.IsTransforming) {
            RW_PlayerManager.Player.ResetToBasicMovement();
        }
    }

    public override void Stopped() {
        RW_AI_Base.MovementFrozen = false;
        RW_PlayerManager.BurtTransformDone();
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
