/*
 * Gives the rest of the game a static purchase API and routes its calls to a platform store
 * backend, which Awake creates as RW_IAP_Android. The backend reports results by SendMessage to
 * this object's IAPMessageHandler as colon-separated strings. The handler grants rewards for
 * give-content messages and then passes every message, unchanged, on to the MessageHandler object.
 * The static methods all go through IAP, so they need this component's Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_IAP : MonoBehaviour
{
    public GameObject MessageHandler;
    
    /// <summary>
    /// Receives the backend created in Awake; every static call forwards to it.
    /// </summary>
    IIAPPlatformInterface PlatformInterface;

    public static RW_IAP IAP { get; private set; }

    public static void LoadProductsFromJSON()
    {
        IAP.PlatformInterface.LoadProductsFromJSON();
    }
    
    public static void RestorePurchases()
    {
        IAP.PlatformInterface.RestorePurchases();
    }
    
    public static void Refresh()
    {
        IAP.PlatformInterface.Refresh();
    }
    
    public static bool CanMakePayments()
    {
        return IAP.PlatformInterface.CanMakePayments();
    }

    public static bool HasProductList()
    {
        return IAP.PlatformInterface.HasProductList();
    }

    /// <summary>
    /// Wraps the backend's colon-separated product text in an RW_IAPItem, returning null when the
    /// backend has nothing for that ID.
    /// </summary>
    public static RW_IAPItem ProductInfo(string productID)
    {
        string info = IAP.PlatformInterface.ProductInfo(productID);
        if (string.IsNullOrEmpty(info))
        {
            return null;
        }

        RW_IAPItem item = new RW_IAPItem(info);
        return item;
    }
    
    public static void PurchaseItem(string productID)
    {
        IAP.PlatformInterface.PurchaseItem(productID);
    }

    /// <summary>
    /// Splits on commas only. The backends join names with ", ", so each entry after the first
    /// keeps a leading space. An empty backend string gives an empty list.
    /// </summary>
    public static List<string> GetProducts()
    {
        List<string> products = new List<string>();
        
        string p = IAP.PlatformInterface.GetProducts();
        if (!string.IsNullOrEmpty(p))
        {
            products = new List<string>(p.Split(new char[] { ',' }));
        }

        return products;
    }
    
    public void Awake()
    {
        // Must be set before Initialize, which is handed this object and the method name so
        // backend messages reach IAPMessageHandler below.
        IAP = this;
        PlatformInterface = new RW_IAP_Android();
        PlatformInterface.Initialize(IAP.gameObject, "IAPMessageHandler");
    }
    
    public void Update()
    {
    }
    
    public void OnDestroy()
    {
        PlatformInterface.DestroyObject();
    }
    
    // Expected Values:
    // RW_PurchaseEventProductsPopulated
    // RW_PurchaseEventCouldNotLoadProducts
    // RW_PurchaseEventTransactionSucceeded
    // RW_PurchaseEventTransactionFailed
    // RW_PurchaseEventTransactionCancelled
    // RW_PurchaseEventGiveContent:item type:product ID:reward type:reward amount
    // RW_PurchaseEventError
    // RW_RestoreEventGiveContent:item type:product ID:reward type:reward amount
    // RW_RestoreEventError
    // RW_AlertWaitedTooLong
    // RW_AlertIABNotSupported
    public void IAPMessageHandler(string param)
    {
        // Only the two give-content cases act here, and they need all five fields, for example
        // "RW_PurchaseEventGiveContent:type:sku:Coins:500", where the amount must parse as an int.
        // The other cases only forward the message.
        string [] split = param.Split(new char[] { ':' });
    
        switch(split[0])
        {
        case "RW_PurchaseEventProductsPopulated":
            break;
        case "RW_PurchaseEventCouldNotLoadProducts":
            break;
        case "RW_PurchaseEventTransactionSucceeded":
            break;
        case "RW_PurchaseEventTransactionFailed":
            break;
        case "RW_PurchaseEventTransactionCancelled":
            break;
        case "RW_PurchaseEventGiveContent":
            ProvideContent(split[1], split[2], split[3], int.Parse(split[4]) );
            break;
        case "RW_PurchaseEventError":
            break;

        case "RW_RestoreEventGiveContent":
            ProvideContent(split[1], split[2], split[3], int.Parse(split[4]) );
            break;
        case "RW_RestoreEventError":
            break;
        case "RW_AlertWaitedTooLong":
            break;
        case "RW_AlertIABNotSupported":
            break;
        }
        
        // Runs for every message, including ones no case matched.
        NotifyMessageHandler(param);
    }
   
    /// <summary>
    /// Any grant, coins or unlock, turns ads off and is reported to RW_FlurryWrapper first. Coins
    /// are added by quantity, unlocks are keyed by the product ID, and other reward types get only
    /// the ads and reporting side effects.
    /// </summary>
    public void ProvideContent(string type, string productID, string rewardType, int quantity)
    {
        RW_AppStartup.AppStartup.Settings.AdsEnabled = false;

        RW_FlurryWrapper.OnPurchaseSucceeded(productID);

       switch(rewardType)
       {
           case "Coins":
               RW_AppStartup.AppStartup.Settings.AddCoins(quantity);
               break;
           case "Unlock":
               RW_AppStartup.AppStartup.Settings.UnlockContent(productID);
               break;
       }
    }

    public void Restore()
    {
        RestorePurchases();
    }

    void NotifyMessageHandler(string message)
    {
        if (MessageHandler != null)
        {
            // DontRequireReceiver means a listener without an IAPMessageHandler method raises no
            // error.
            MessageHandler.SendMessage("IAPMessageHandler", message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
