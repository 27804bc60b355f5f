/*
 * Shows and hides the shield marker, plays its follow and popped animations, and tracks whether it
 * has popped.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RW_LifeMarker : MonoBehaviour {

	public bool HasPopped { get; private set; }
	
	public void MarkerReset()
	{
		// In the no-shield and no-powerup modes the marker is hidden and counted as already
		// popped.
		if(RW_AppStartup.AppStartup.CurrentLevelMode == RW_LevelMode.NoShield ||
			RW_AppStartup.AppStartup.CurrentLevelMode == RW_LevelMode.NoPowerups)
		{
			HasPopped = true;
			this.gameObject.SetActive(false);
		}
		else 
		{
			HasPopped = false;
			
			this.gameObject.SetActive(true);
			this.animation.Play("ShieldFollow");

		}
	}
	
	public void MarkerPopped()
	{
		HasPopped = true;
		this.animation.Play("ShieldPopped");
	}
	
	private void MarkerPopFinished()
	{
		gameObject.SetActive(false);
	}
}
