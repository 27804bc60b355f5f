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
		RW_AppStartup appStartup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = appStartup.Settings;

		int highestWorld, highestLevel;
		settings.GetHighestUnlockedLevel(out highestWorld, out highestLevel);
		// Locked only while the highest unlocked world is below this one, so reaching WorldId
		// unlocks it.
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
