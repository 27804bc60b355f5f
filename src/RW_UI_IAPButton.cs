/*
 * Fills one in-app purchase button once the product list is available, setting title, price and
 * the optional reward amount from the product info. The fill is tried in Start and then every
 * frame in Update until the list exists, with the populated flag making it happen once. Tapping
 * starts a purchase when payments are allowed and the list is loaded, or shows an error when
 * payments are not allowed. For unlockable items, CheckPurchaseState shows the checkmark and
 * disables the button once the stored purchase count for the product ID is at least 1.
 */
using UnityEngine;

public class RW_UI_IAPButton : MonoBehaviour
{
	/// <summary>
	/// Button is for a one-time purchase that shows a checkmark and disables itself once bought
	/// </summary>
	public bool IsUnlockable;

	public string iapProductIDiOS;
	public string iapProductIDAndroid;
	
	public UILabel priceLabel, nameLabel, amountLabel;
	
	public UISprite CheckmarkSprite;
	
	public UIButton Button;
	
	public UIButtonMessage ButtonMessage;
	
	private bool populated;
	
	public string IAPProductID
	{
		// Returns the Android product ID regardless of platform.
		get { return iapProductIDAndroid; }
	}
	
	public void Awake()
	{	
		// Shown until the product list arrives and Start or Update replaces it with the real
		// price.
		priceLabel.text = "$0.00";
		populated = false;
		
	}
	
	public void Start()
	{
		if (!populated && RW_IAP.HasProductList ())
		{
		   	populated = true;
		
			var info = RW_IAP.ProductInfo(IAPProductID);
			
			if(info != null)
			{
				nameLabel.text = info.title;
				priceLabel.text = info.price;
                if(amountLabel != null)
                    amountLabel.text = string.Format("+{0}{1}", info.rewardAmount, RW_Utility.CoinKeyCode);
			}
			
			CheckPurchaseState();
		}
		
	}
	
	public void Update()
	{
		if (!populated && RW_IAP.HasProductList ())
		{
		   	populated = true;
		
			var info = RW_IAP.ProductInfo(IAPProductID);
			
			if(info != null)
			{
				nameLabel.text = info.title;
				priceLabel.text = info.price;
				
				if(amountLabel != null)
                	amountLabel.text = info.rewardAmount  + RW_Utility.CoinKeyCode;
			}
			
			CheckPurchaseState();
		}
	}
	
	public void OnBuyItem(GameObject sender)
	{
		RW_Log.Log("Purchasing " + IAPProductID);
		
		
		var canMakePayments = RW_IAP.CanMakePayments();
		var hasProduct = RW_IAP.HasProductList();
		
		// When payments are allowed but the product list is not yet loaded, nothing happens.
		if(canMakePayments &&
			hasProduct)
		{
		
			RW_IAP.PurchaseItem(IAPProductID);
		}
		
		else if(!canMakePayments)
		{
			RW_Utility.ShowAlertDialog(Localization.Localize("Error"), Localization.Localize("Your account or device is not authorized to make purchase!"), Localization.Localize("OK"));	
		}
	}

	public void OnRefresh()
	{
		CheckPurchaseState();	
	}
	
	public void CheckPurchaseState()
	{
		if(IsUnlockable)
		{
			// Cleared on every check; the purchase state is read from a stored integer keyed by
			// the product ID.
			CheckmarkSprite.enabled = false;
		
			var purchased = P31Prefs.GetInt(IAPProductID,0) >= 1;
			
			if(purchased)
			{
				CheckmarkSprite.enabled = true;
				Button.enabled = false;
				ButtonMessage.enabled = false;
			}
		}
	}
}
