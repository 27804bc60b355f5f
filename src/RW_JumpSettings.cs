/*
 * Holds jump tuning values in a serializable settings class and copies the heights into a
 * JumpController. The controller's current jump and double-jump heights are the base heights
 * multiplied by JumpModifier.
 */
using UnityEngine;

[System.Serializable]
public class JumpSettings
{
    public bool JumpEnabled = true;             // condition start, can be modified
    public bool DoubleJumpEnabled = true;       // secondary condition, can be modified
    public bool PressureSensitiveJumpEnabled = true;// player settings
	public float JumpHeight = 18.0f;
	public float BounceHeight = 12.0f;
	public float DoubleJumpHeight = 12.0f;
	public float MinJumpDuration = 0.4f; // for shorthop
	public float MaxJumpVelReduction = 0.2f;
	public float MaxJumpOffPlatformTime = 0.2f;
}

public class JumpController
{
    public float JumpHeight = 1.0f;
    /// <summary>
    /// For example, JumpHeight 18 with JumpModifier 1.5 gives 27; the bounce height is not scaled.
    /// </summary>
    public float CurrentJumpHeight { get { return JumpHeight * this.JumpModifier; } }
	public float CurrentBounceHeight { get; private set; }
	public float DoubleJumpHeight = 1.0f;
    public float CurrentDoubleJumpHeight { get { return DoubleJumpHeight * this.JumpModifier; } }
    [HideInInspector] public float lastStartHeight { get; set; }
    [HideInInspector] public float jumpStartTime { get; set; }
    public float JumpModifier = 1.0f;

    /// <summary>
    /// Copies only the three heights; the enable flags and timing values stay in JumpSettings.
    /// </summary>
    public void InitFromSettings(JumpSettings settings)
    {
		this.JumpHeight = settings.JumpHeight;
		this.DoubleJumpHeight = settings.DoubleJumpHeight;
		this.CurrentBounceHeight = settings.BounceHeight;
    }

    public void Reset()
    {
        this.lastStartHeight = 0.0f;
    }
}
