/*
 * Reacts to screen-transition messages for the store. On the way in, it opens the tab named by
 * RW_UI_ScreenManager.ScreenStartData. When the transition finishes, it asks the Coins tab's
 * products panel to check the store status.
 */
using UnityEngine;

public class RW_UI_Store : MonoBehaviour
{
	public GameObject TabControllerObject;
	
	private void TransitioningOn()
	{
		if(RW_UI_ScreenManager.ScreenStartData != null)
		{
			RW_Log.Log("store transition with data: " + RW_UI_ScreenManager.ScreenStartData);
			
			RW_TabController tabController = TabControllerObject.GetComponent<RW_TabController>();
			tabController.SwitchTabsByName(RW_UI_ScreenManager.ScreenStartData);
		}
	}
	
	private void TransitionInCompleted()
	{
		RW_TabController tabController = TabControllerObject.GetComponent<RW_TabController>();
		// Needs a tab named "Coins" that carries RW_UI_ProductsPanel; without one, the next lines
		// throw.
		GameObject productPanel = tabController.GetTabByName("Coins");
		RW_UI_ProductsPanel panel = productPanel.GetComponent<RW_UI_ProductsPanel>();
		panel.CheckStoreStatus();
	}
}
