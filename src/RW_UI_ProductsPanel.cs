using UnityEngine;

/// <summary>
/// The store's "Coins" tab. When the store has come in, it asks for the product list if billing
/// works and the list is still missing; the buy buttons fill themselves once it arrives.
/// </summary>
public class RW_UI_ProductsPanel : MonoBehaviour
{
	public void CheckStoreStatus()
	{
		if (RW_IAP.IAP == null)
		{
			RW_Log.Warning("No RW_IAP in the scene; coin packs cannot be bought.");
			return;
		}

		if (!RW_IAP.CanMakePayments())
		{
			RW_Log.Warning("Billing is not available; coin packs cannot be bought.");
		}
		else if (!RW_IAP.HasProductList() && RW_IAPFetcher.IAPRetrieved)
		{
			// The product query needs the offer list.
			RW_IAP.Refresh();
		}
	}
}
