/*
 * Shows one costume's tile and handles taps on it. UpdateState works out the lock from the
 * costume's price and the saved unlocked list, then refreshes the lock icon, name, price and
 * equipped marker. OnUseCostume either buys a locked costume, or equips and saves an unlocked one
 * and broadcasts UpdateState across the parent's children so every tile's equipped marker follows.
 */
using UnityEngine;

public class RW_UI_CostumeSelect : MonoBehaviour 
{
	public string playerResourcePrefab;
	
	public UILabel NameLabel;
	public UILabel CostLabel;
	public GameObject LockIcon;
	public GameObject EquippedIcon;
	
	private bool Locked = false;

    private RW_Costume Costume ;
    
	public void OnRefresh()
	{
		UpdateState();	
	}

	private void UpdateState()
	{	
		Costume = RW_GameData.GameData.GetCostume(playerResourcePrefab);
		if(Costume != null)
		{
			// A free costume with cost 0 starts unlocked; a priced one stays locked unless its
			// prefab name is in the saved unlocked list.
			Locked = !( Costume.Cost == 0 );
				
			var unlockedCostumes = RW_AppStartup.AppStartup.Settings.GetUnlockedCostumes();
			
			if(unlockedCostumes != null)
			{
				foreach(var item in unlockedCostumes)
				{
					if(item == playerResourcePrefab)
					{
						Locked = false;
						break;
					}
				}
			}

			if(LockIcon != null)
			{
				LockIcon.SetActive(Locked);
			}
			 
			if(NameLabel != null)
			{
				NameLabel.text = Localization.Localize(Costume.VisibleName);
			}
			
			if(CostLabel != null)
			{
				CostLabel.gameObject.SetActive(Locked);
				CostLabel.text = Costume.Cost.ToString() + RW_Utility.CoinKeyCode;
			}
		}
		// Runs even when no costume data is found, comparing the saved selected player with this
		// tile's prefab name.
		if(EquippedIcon != null)
		{
			EquippedIcon.SetActive(  RW_AppStartup.AppStartup.Settings.SelectedPlayer == playerResourcePrefab );	
		}
		
	}
	
	public void OnUseCostume()
	{	
		// Locked comes from the last UpdateState; buying only unlocks the costume, and a second
		// tap is needed to equip it.
		if(Locked)
		{
			if( RW_AppStartup.AppStartup.Settings.AvailableCoins >= Costume.Cost)
			{
				RW_AppStartup.AppStartup.Settings.AvailableCoins -= Costume.Cost;
				RW_AppStartup.AppStartup.Settings.UnlockCostume(playerResourcePrefab);
				
				var parameters = new System.Collections.Generic.Dictionary<string, string>();
				parameters.Add ("Costume", Costume.VisibleName);
				parameters.Add ("Cost", Costume.Cost.ToString());
							
				RW_FlurryWrapper.LogEventWithParams("PurchaseCostume", parameters);

				RW_Utility.ShowAlertDialog(Localization.Localize("Success!"), string.Format( Localization.Localize("{0} Costume was unlocked. Select it again to equip it!"), Localization.Localize(Costume.VisibleName)), Localization.Localize("OK"));	
			}
			else
			{
				RW_UI_CoinAlertHandler.Instance.ShowCoinUnlockDialog(Localization.Localize(Costume.VisibleName), RW_AppStartup.AppStartup.Settings.AvailableCoins , Costume.Cost);
			}
		}
		
		else
		{
			var appStartup  = RW_AppStartup.AppStartup;
			var settings =  appStartup.Settings;
			
			settings.SelectedPlayer = playerResourcePrefab;
			settings.SaveSettings();
			
			transform.parent.gameObject.BroadcastMessage("UpdateState");	
		}
		// Recomputes the lock after a purchase so the lock icon and price hide.
		UpdateState();
	}
}
