/*
 * Registers itself as the shared instance on Awake and clears it on destroy, so upgrade, unlock
 * and purchase screens can raise a not-enough-coins alert. Each Show method puts the shortfall,
 * needed minus available coins, into a localized message and opens an alert whose reply goes back
 * to AlertMessageHandler on this object. Choosing Buy Coins switches to the store's Coins tab when
 * the store is active, and otherwise asks the screen requester to open the coin store.
 */
using UnityEngine;
using System;

public class RW_UI_CoinAlertHandler : MonoBehaviour
{
	public static RW_UI_CoinAlertHandler Instance {get; private set;}

    public RW_UI_ScreenRequester Requester;
    public RW_UI_Store Store;
    
    public void Awake()
    {
        Instance = this;
    }
	
	public void OnDestroy()
	{
		Instance = null;	
	}

    public void ShowCoinPurchaseDialog(string purchaseName, int availableCoins, int necessaryCoins)
    {
        string title = Localization.Localize("Not Enough Coins");
        // For example, 250 needed with 100 held reports 150 more coins.
        string body = String.Format(Localization.Localize("You need {0} more coins to buy {1}."), necessaryCoins - availableCoins, purchaseName);

        RW_Utility.ShowAlertDialog(title, body, Localization.Localize("Buy Coins"), Localization.Localize("Cancel"), gameObject, "AlertMessageHandler");
    }
	
    public void ShowCoinUpgradeDialog(string purchaseName, int availableCoins, int necessaryCoins)
    {
        var title = Localization.Localize("Not Enough Coins");
        var body = String.Format(Localization.Localize("You need {0} more coins to upgrade {1}."), necessaryCoins - availableCoins, purchaseName);

        RW_Utility.ShowAlertDialog(title, body, Localization.Localize("Buy Coins"), Localization.Localize("Cancel"), gameObject, "AlertMessageHandler");
    }
	
    public void ShowCoinUnlockDialog(string purchaseName, int availableCoins, int necessaryCoins)
    {
        var title = Localization.Localize("Not Enough Coins");
        var body = String.Format(Localization.Localize("You need {0} more coins to unlock {1}."), necessaryCoins - availableCoins, purchaseName);

        RW_Utility.ShowAlertDialog(title, body, Localization.Localize("Buy Coins"), Localization.Localize("Cancel"), gameObject, "AlertMessageHandler");
    }

	private void AlertMessageHandler(string buttonText)
	{
		if(Store.TabControllerObject == null)
			return;
		
		var tabControl = Store.TabControllerObject.GetComponent<RW_TabController>();
		
		// The reply is matched against the localized label, so it must use the same key as the
		// alert's button.
		if(buttonText == Localization.Localize("Buy Coins"))
		{
			if(Store.gameObject.activeInHierarchy)
				tabControl.SwitchTabsByName("Coins");
			
			else
			{
				Requester.RequestCoinStore(gameObject);
			}
		}
	}
}
