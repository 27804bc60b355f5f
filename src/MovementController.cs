/*
 * Holds movement tunables and per-frame movement state: MovementSettings carries default gravity,
 * speed and terminal velocity values, and MovementController keeps the direction, vertical
 * velocity and last collision flags that a movement mode reads and writes each frame.
 */
using UnityEngine;

[System.Serializable]
public class MovementSettings {
    public float Gravity = 60;
    public float MoveSpeed = 20;
    public float TerminalVelocity = 40;
    
	public MovementSettings() {
	
	}
}

public class MovementController {

    public Vector3 direction { get; set; }
    public float verticalVelocity { get; set; }
    public float lastVerticalVelocity { get; set; }
    public CollisionFlags lastCollisionFlags { get; set; }
    public bool fallingToDeath { get; set; }	
	public float thisJumpVelocity { get; set; }

    /// <summary>
    /// Restores the state to heading along +x with no vertical speed, no collision flags and not
    /// falling to death.
    /// </summary>
    public void Reset() {
        lastCollisionFlags = CollisionFlags.None;

        direction = new Vector3(1, 0, 0);
        verticalVelocity = 0;
        lastVerticalVelocity = 0;
        fallingToDeath = false;
    }
}
