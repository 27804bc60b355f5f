/*
 * Shows a fuse countdown by holding the ExplodingBarrelFuse animation still and setting its time
 * from outside.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RW_ExplosionHint : MonoBehaviour {
	
	AnimationState fuseState;
	
	// Use this for initialization
	public void Start () 
	{
		fuseState = animation["ExplodingBarrelFuse"];
		fuseState.enabled = true;
		fuseState.time = 0;
		fuseState.weight = 1;
		// Speed zero stops playback, so only UpdateNormalizedTimeLeft moves the clip.
		fuseState.speed = 0;
	}
	
	public void UpdateNormalizedTimeLeft(float normalizedTimeLeft)
	{
		fuseState.time = normalizedTimeLeft;
	}
}
