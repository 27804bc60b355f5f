/*
 * Plays the transformation into the big form: Start freezes AI movement and plays FromBurt. Once
 * the animation manager stops reporting a transformation, Update returns to basic movement, and
 * Stopped then unfreezes AI and reports BigBurtTransformDone.
 */
using UnityEngine;

public class RW_Player_Movement_BigBurtIntro : RW_Player_Movement_Base {
    public RW_Player_Movement_BigBurtIntro() {
    }

    public override void Reset() {
    }

    public override void Start() {
        RW_AI_Base.MovementFrozen = true;
        RW_PlayerManager.Player.animationManager.FromBurt();
    }

    public override void Update() {
        if (!RW_PlayerManager.Player.animationManager.IsTransforming) {
            RW_PlayerManager.Player.ResetToBasicMovement();
        }
    }

    public override void Stopped() {
        RW_AI_Base.MovementFrozen = false;
        RW_PlayerManager.BigBurtTransformDone();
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
