/*
 * Big-form variant of the normal movement with a longer attack reach. During a double jump, a new
 * jump or GroundSlam press switches to the ground-slam state, but only if CanSlam finds a platform
 * to land on.
 */
using UnityEngine;

public class RW_Player_Movement_BigBurt : RW_Player_Movement {
    public RW_Player_Movement_BigBurt() {
    }

    public override void Start() {
        base.Start();
        this.HorizontalAttackDistance = 30f;
    }

    public override void HandleInput() {
        bool slamPressed = false;
        if (this.player.animationManager.DoubleJump) {
            if (Input.touchCount > 0) {
                if (Input.GetTouch(0).phase == TouchPhase.Began) {
                    slamPressed = true;
                }
            } else if (Input.GetButtonDown("GroundSlam") || Input.GetButtonDown("Jump")) {
                slamPressed = true;
            }
        }
        if (slamPressed && this.CanSlam()) {
            (this.player as RW_Player_BigBurt).PlaySlamSound();
            this.player.nextMovement = new RW_Player_Movement_BigBurtGroundSlam();
        } else {
            base.HandleInput();
        }
    }

    public bool CanSlam() {
        // Casts down from 5 units above the player for up to 500 units against the Platforms
        // layer, the same ray the slam state uses to find its landing point.
        LayerMask mask = 1 << LayerMask.NameToLayer("Platforms");
        RaycastHit raycastHit;
        if (!Physics.Raycast(this.player.transform.position + new Vector3(0f, 5f, 0f), -this.player.transform.up, out raycastHit, 500f, mask)) {
            RW_Log.Log("Slam: Didn't find a place to land, aborting!", null);
            return false;
        }
        return true;
    }
}
