/*
 * Starts the shrink out of the big form: Start freezes AI and plays ToBurt, keeping the length it
 * returns. Animation events show the burst effect and perform the transform. If that has not
 * happened 0.1 s after the animation length, Update calls TransformIntoBurt itself as a fallback.
 */
using UnityEngine;

public class RW_Player_Movement_BigBurtOut : RW_Player_Movement_Base {
    private float currentTime;
    private float animationDuration;

    public RW_Player_Movement_BigBurtOut() {
    }

    public override void Reset() {
    }

    public override void Start() {
        RW_AI_Base.MovementFrozen = true;
        this.animationDuration = RW_PlayerManager.Player.animationManager.ToBurt();
    }

    public override void Update() {
        // currentTime starts at 0 and grows only after the check, so a 1.5 s animation reaches the
        // fallback on the first frame that begins past 1.6 s.
        if (currentTime > this.animationDuration + 0.1f) {
            RW_Log.Log("Animation Event for ToBurt animation probably didn't fire...", null);
            RW_PlayerManager.TransformIntoBurt();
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
        if (eventName == "ShowBurtoutFXOut") {
            RW_PlayerManager.ShowBurtoutFXOut();
        } else if (eventName == "TransformIntoBurt") {
            RW_PlayerManager.TransformIntoBurt();
        }
    }

    public override bool CanTransform() {
        return false;
    }
}
