/*
 * Subscribes to RW_Stats.Stats.BoostUsed in Awake. The first boost use unsubscribes, clears the
 * tutorial dialog, removes this component and hides the HUD boost pointer.
 */
using UnityEngine;

public class RW_Tutorial_BoostWatcher : MonoBehaviour {
	
	public void Awake()
	{
		if (RW_Stats.Stats != null)
		{
			RW_Stats.Stats.BoostUsed += OnBoostUsed;
		}
	}
	
	public void OnBoostUsed(Boost boostName, bool paid)
	{
		if (RW_Stats.Stats != null)
		{
			RW_Stats.Stats.BoostUsed -= OnBoostUsed;
		}
		
		RW_TutorialDialog.ClearDialog();
		Destroy(this);
		
		RW_HUDMessages.HUD.BroadcastMessage("HUDBoostPointerDisable");
	}
}
