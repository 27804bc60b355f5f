/*
 * Starts the growth into the big form: Start freezes AI, plays the transform-in sound and the
 * ToBigBurt animation, keeping the length it returns. Animation events show the burst effect and
 * call TransformIntoBigBurt. If that has not happened 0.1 s after the animation length, Update
 * calls it as a fallback.
 */
using UnityEngine;

public class RW_Player_Movement_BurtToBigBurt : RW_Player_Movement_Base {
    private float currentTime;
    private float animationDuration;

    public RW_Player_Movement_BurtToBigBurt() {
    }

    public override void Reset() {
    }

    public override void Start() {
        RW_AI_Base.MovementFrozen = true;
        RW_WorldLoad.PlayerSoundHandler.PlayTransformInSound();
        this.animationDuration = RW_PlayerManager.Player.animationManager.ToBigBurt();
    }

    public override void Update() {
        // The timer grows only after the check, so with a 2 s animation the fallback first fires
        // on the first frame that begins past 2.1 s.
        if (currentTime > this.animationDuration + 0.1f) {
            RW_Log.Log("Animation Event for ToBigBurt animation probably didn't fire...", null);
            RW_PlayerManager.TransformIntoBigBurt();
        }
        this.currentTime += Time.deltaTime;
    }

    public override void Stopped() {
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
        if (eventName == "ShowBurtoutFXIn") {
            RW_PlayerManager.ShowBurtoutFXIn();
        } else if (eventName == "TransformIntoBigBurt") {
            RW_PlayerManager.TransformIntoBigBurt();
        }
    }

    public override bool CanTransform() {
        return false;
    }
}
