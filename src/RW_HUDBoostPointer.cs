using UnityEngine;

/// <summary>
/// A simple animation to point out the player's ability.
/// </summary>
public class RW_HUDBoostPointer : MonoBehaviour
{
	// Use this for initialization
	public void Awake()
	{
		// start hidden - this may happen as the result of player action
		GetComponent<UISprite> ().enabled = false;
	}
	
	/// <summary>
	/// Show the pointer with a little animation.
	/// </summary>
	public void HUDBoostPointerEnable ()
	{
		// Show the arrow
		GetComponent<UISprite> ().enabled = true;
		
		// Animate the arrow
		this.animation.Play ("PointyArrow");
		
		// Enabling the sprite first matters: the animation plays on a sprite that Awake left
		// disabled, so playing alone would not make it visible.
		RW_Log.Log("Enabled ");
	}
	
	/// <summary>
	/// Hide the pointer.
	/// </summary>
	public void HUDBoostPointerDisable ()
	{
		// Hide the arrow
		GetComponent<UISprite> ().enabled = false;
		
		// Only the sprite is hidden; a running animation is not stopped here.
		RW_Log.Log("Disabled ");
	}
}
