/*
 * Connects RW_IAP to the GoogleIAB billing plugin. It turns plugin callbacks into the
 * colon-separated messages that RW_IAP.IAPMessageHandler reads, and it matches store SKUs against
 * the offers list in RW_IAPFetcher.IAPJson. Refresh and RestorePurchases query the inventory; the
 * inventory callback caches the SKU details, replays owned purchases as restores, and announces
 * that products are populated. Consumable offers are consumed before their reward is granted, so
 * the grant message for them comes from the consume-success callback, while other offer types are
 * granted as soon as the purchase succeeds. All state is static and shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RW_IAP_Android : IIAPPlatformInterface
{
    /// <summary>
    /// The object and method name that every outgoing message is sent to; set by Initialize.
    /// </summary>
    static GameObject notificationGameObject;
    static string notificationMethodName;
    
    static bool billingSupportEnabled;
    /// <summary>
    /// Set by a successful inventory query and never cleared, so HasProductList stays true once a
    /// query has succeeded.
    /// </summary>
    static bool InventoryRetrieved;
    /// <summary>
    /// SKU details from the latest inventory query; null until one succeeds. Purchase and restore
    /// handling only covers SKUs listed here.
    /// </summary>
    static List<GoogleSkuInfo> GoogleSkus;
    /// <summary>
    /// Blocks a second query while one is in flight; it is cleared only by the success or failure
    /// callback.
    /// </summary>
    public static bool queryActive;

    public RW_IAP_Android()
    {
        
    }

    #region IIAPPlatformInterface implementation
    /// <summary>
    /// Each call subscribes the handlers again, so it should run once; RW_IAP calls it from Awake.
    /// </summary>
    public void Initialize(GameObject notificationObject, string notificationName)
    {
        notificationGameObject = notificationObject;
        notificationMethodName = notificationName;
        
        GoogleIABManager.billingSupportedEvent += GoogleBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += GoogleBillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += GoogleQueryInventory;
        GoogleIABManager.queryInventoryFailedEvent += GoogleQueryFailed;

        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GoogleWaitingOnVerification;
        GoogleIABManager.purchaseSucceededEvent += GooglePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GooglePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GooglePurchaseConsumeSucceded;
        GoogleIABManager.consumePurchaseFailedEvent += GooglePurchaseConsumeFailed;
        
        var key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(key);
        GoogleIAB.enableLogging(false);
        
        InventoryRetrieved = false;
        queryActive = false;
        
        // Stays false until the plugin's billing-supported event fires.
        billingSupportEnabled = false;
    }
    
    public void LoadProductsFromJSON()
    {
        
    }
    
    public void RestorePurchases()
    {
        QueryForProducts();
    }
    
    public void Refresh()
    {
        QueryForProducts();
    }
    
    /// <summary>
    /// Asks the store about every offer named in the fetched JSON. IAPJson must already hold an
    /// "offers" list of dictionaries, each with a "name", or the casts throw.
    /// </summary>
    public void QueryForProducts()
    {
        if (queryActive)
        {
            return;
        }
        
        List<string> skus = new List<string>();
     
        List<object> IAPOffers = (List<object>)RW_IAPFetcher.IAPJson["offers"];
        foreach (object offer in IAPOffers)
        {
            Dictionary<string, object> offerDict = (Dictionary<string, object>)offer; 
            skus.Add(offerDict["name"] as string);
        }
        
        // Set just before the request, so no second query can start until a callback clears it.
        queryActive = true;
        GoogleIAB.queryInventory(skus.ToArray());
    }
    
    public bool CanMakePayments()
    {
        return billingSupportEnabled;
    }
    
    public bool HasProductList()
    {
        return RW_IAPFetcher.IAPRetrieved && InventoryRetrieved;
    }
    
    /// <summary>
    /// Joins every offer name with ", " and trims the final separator. Example: offers a and b give
    /// "a, b, " and then "a, b". No offers gives an empty string, and the length check skips the
    /// trim.
    /// </summary>
    public string GetProducts()
    {
        string productString = string.Empty;
        
        if (RW_IAPFetcher.IAPRetrieved)
        {
            object offers = RW_IAPFetcher.IAPJson["offers"];
            List<object> IAPOffers = offers as List<object>;
            
            foreach (object offer in IAPOffers)
            {
                Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
                productString += IAPOffer["name"] + ", ";
            }
            
            if (productString.Length >= 2)
            {
                productString = productString.Remove(productString.Length - 2, 2);
            }
        }
        
        return productString;
    }
    
    /// <summary>
    /// Builds "title:description:price:USD:rewardAmount", the five fields RW_IAPItem expects.
    /// Title, description and price come from the store, the reward amount from the JSON offer, and
    /// the currency field is always the text USD. Returns an empty string when the JSON is not
    /// fetched or the SKU was not in the last inventory.
    /// </summary>
    public string ProductInfo(string productID)
    {
        string info = string.Empty;
        if (RW_IAPFetcher.IAPRetrieved)
        {
            object offers = RW_IAPFetcher.IAPJson["offers"];
            List<object> IAPOffers = offers as List<object>;
            
            GoogleSkuInfo skuInfo = null;
            
            if (GoogleSkus != null)
            {
                foreach (GoogleSkuInfo sku in GoogleSkus)
                {
                    if (productID == sku.productId)
                    {
                        skuInfo = sku;
                        break;
                    }
                }
            }
            
        
            if (skuInfo == null)
            {
                RW_Log.Error("Could not find product information " );
                return info;
            }
            
            foreach (object offer in IAPOffers)
            {
                Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
                
                if (IAPOffer["name"].Equals(productID))
                {
                    info = skuInfo.title + 
                            ":" + skuInfo.description + 
                            ":" + skuInfo.price + 
                            ":USD:" + 
                            IAPOffer["rewardAmount"];
                
                    break;
                }
            }
        }
        return info;
    }
    
    public void PurchaseItem(string productID)
    {
        GoogleIAB.purchaseProduct(productID);
    }
    
    public void DestroyObject()
    {
        GoogleIAB.unbindService();
    }
    
    #endregion
    
    #region GoogleIAB events

    /// <summary>
    /// The only place that turns CanMakePayments on.
    /// </summary>
    public void GoogleBillingSupportedEvent()
    {
        billingSupportEnabled = true;
    }
    
    public void GoogleBillingNotSupportedEvent(string reason)
    {
        billingSupportEnabled = false;

        RW_Log.Warning("Android billing not supported reason: " + reason);
        // Sends "RW_AlertIABNotSupported:" followed by the plugin's reason.
        notificationGameObject.SendMessage(notificationMethodName, "RW_AlertIABNotSupported:" + reason);
    }
    
    /// <summary>
    /// Replays each purchase the store reports as owned before flagging the inventory ready, so
    /// restored content is handled before RW_PurchaseEventProductsPopulated is sent.
    /// </summary>
    public void GoogleQueryInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> googleSkus)
    {
        GoogleSkus = googleSkus;
        
        foreach(GooglePurchase purchase in purchases)
        {
            GooglePurchaseRestored(purchase);
        }
        
        foreach (GoogleSkuInfo sku in googleSkus)
        {
            RW_Log.Log("Available: " + sku);
        }
        
        InventoryRetrieved = true;
        queryActive = false;
        notificationGameObject.SendMessage(notificationMethodName, "RW_PurchaseEventProductsPopulated");
    }
    
    /// <summary>
    /// Also turns CanMakePayments off until the billing-supported event fires again.
    /// </summary>
    public void GoogleQueryFailed(string reason)
    {
        queryActive = false;
        billingSupportEnabled = false;
        
        RW_Log.Warning("Android billing not supported for reason: " + reason);
        notificationGameObject.SendMessage(notificationMethodName, "RW_PurchaseEventCouldNotLoadProducts" );
    }
    
    public void GoogleWaitingOnVerification(string purchaseData, string signature)
    {
        
    }
    
    /// <summary>
    /// Needs GoogleSkus from an earlier inventory query; a purchase whose SKU is not in it is
    /// ignored. Consumables are only consumed here, and their reward message is sent by
    /// GooglePurchaseConsumeSucceded. Other types are granted at once with
    /// "RW_PurchaseEventGiveContent:type:sku:rewardType:rewardAmount".
    /// </summary>
    public void GooglePurchaseSucceededEvent(GooglePurchase purchase)
    {
        foreach(GoogleSkuInfo sku in GoogleSkus)
        {
            if (purchase.productId == sku.productId)
            {
                object offers = RW_IAPFetcher.IAPJson["offers"];
                List<object> IAPOffers = offers as List<object>;
                
                foreach (object offer in IAPOffers)
                {
                    Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
                    
                    if (IAPOffer["name"].Equals(purchase.productId))
                    {
                        if (IAPOffer["type"].Equals("Consumable"))
                        {
                            GoogleIAB.consumeProduct(purchase.productId);
                        }
                        else
                        {
                            notificationGameObject.SendMessage(notificationMethodName,
                                "RW_PurchaseEventGiveContent:" + 
                                IAPOffer["type"] + ":" +    //item type (consumable)
                                purchase.productId + ":" + //SKU
                                IAPOffer["rewardType"] + ":" +    //Coins
                                IAPOffer["rewardAmount"]);              //Amount
                        }
                        break;
                    }
                }
                
                break;
            }
        }
    }
    
    /// <summary>
    /// Reports the restore to RW_FlurryWrapper before granting. Owned consumables are consumed, and
    /// their grant then arrives through the consume-success path as a purchase message, not a
    /// restore message.
    /// </summary>
    void GooglePurchaseRestored(GooglePurchase purchase)
    {
        //This is called when recents (not consumer) are loaded when opening IAP.
        
        foreach(GoogleSkuInfo sku in GoogleSkus)
        {
            if (purchase.productId == sku.productId)
            {
                RW_FlurryWrapper.OnPurchaseRestored(purchase.productId);
                
                object offers = RW_IAPFetcher.IAPJson["offers"];
                List<object> IAPOffers = offers as List<object>;
                
                foreach (object offer in IAPOffers)
                {
                    Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
                    
                    if (IAPOffer["name"].Equals(purchase.productId))
                    {
                        if (IAPOffer["type"].Equals("Consumable"))
                        {
                            GoogleIAB.consumeProduct(purchase.productId);
                        }
                        else
                        {
                            notificationGameObject.SendMessage(notificationMethodName,
                                "RW_RestoreEventGiveContent:" + 
                                IAPOffer["type"] + ":" +            //item type (consumable)
                                purchase.productId + ":" +          //SKU
                                IAPOffer["rewardType"] + ":" +      //Coins
                                IAPOffer["rewardAmount"]);          //Amount
                        }
                        break;
                    }
                }
                
                break;
            }
        }
    }
    
    public void GooglePurchaseFailedEvent(string sku)
    {
        RW_FlurryWrapper.OnPurchaseFailed(sku, string.Empty);
        // RW_IAP reads only the part before the colon, so the SKU is passed on to the
        // MessageHandler listener only.
        notificationGameObject.SendMessage(notificationMethodName, "RW_PurchaseEventTransactionFailed:" + sku);
    }
    
    /// <summary>
    /// Grants the reward for a consumed product. It has no break, so every offer with that name
    /// sends its own grant message. Unlike the purchase handler, it does not check the SKU against
    /// GoogleSkus.
    /// </summary>
    public void GooglePurchaseConsumeSucceded(GooglePurchase purchase)
    {
        object offers = RW_IAPFetcher.IAPJson["offers"];
        List<object> IAPOffers = offers as List<object>;
        
        foreach (object offer in IAPOffers)
        {
            Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
            
            if (IAPOffer["name"].Equals(purchase.productId))
            {
                notificationGameObject.SendMessage(notificationMethodName,
                    "RW_PurchaseEventGiveContent:" + 
                    IAPOffer["type"] + ":" +            //item type (consumable)
                    purchase.productId + ":" +          //SKU
                    IAPOffer["rewardType"] + ":" +      //Coins
                    IAPOffer["rewardAmount"]);          //Amount
            }
        }
    }
    
    public void GooglePurchaseConsumeFailed(string reason)
    {
        
    }
    #endregion
}
