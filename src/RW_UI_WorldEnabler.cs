/*
 * Shows LockSprite while WorldId is above the highest unlocked world in settings. It refreshes
 * when the screen transitions on and whenever OnWorldUnlocked is received.
 */
using UnityEngine;

public class RW_UI_WorldEnabler : MonoBehaviour
{
	public UISprite LockSprite;
	public int WorldId;
	
	private void TransitioningOn()
	{
		UpdateLockedState();	
	}
	
	public void OnWorldUnlocked()
	{
		UpdateLockedState();
	}
	
	private void UpdateLockedState()
	{
		int highestWorld, highestLevel;
		RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestWorld, out highestLevel);
		if(highestWorld < WorldId)
		{
			if(LockSprite != null)
				LockSprite.enabled = true;
		}
		else
		{
			if(LockSprite != null)
				LockSprite.enabled = false;
		}
	}
}
