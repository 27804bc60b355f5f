/*
 * Acts as a store backend that talks to no store, answering RW_IAP at once with the same messages
 * a real store flow would produce. Product data comes only from the offers in
 * RW_IAPFetcher.IAPJson, payments are always reported possible, and a purchase grants its reward
 * at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RW_IAP_Other : IIAPPlatformInterface
{
    static GameObject notificationGameObject;
    static string notificationMethodName;
    
    public RW_IAP_Other()
    {
        
    }
    
    #region IIAPPlatformInterface implementation
    public void Initialize(GameObject notificationObject, string notificationName)
    {
        notificationGameObject = notificationObject;
        notificationMethodName = notificationName;
    }
    
    public void LoadProductsFromJSON()
    {
        
    }
    
    /// <summary>
    /// Reports a successful transaction straight away without granting anything.
    /// </summary>
    public void RestorePurchases()
    {
        notificationGameObject.SendMessage(notificationMethodName, "RW_PurchaseEventTransactionSucceeded");
    }
    
    /// <summary>
    /// Announces products as populated at once; HasProductList still depends on the JSON having
    /// been fetched.
    /// </summary>
    public void Refresh()
    {
        notificationGameObject.SendMessage(notificationMethodName, "RW_PurchaseEventProductsPopulated");
    }
    
    public bool CanMakePayments()
    {
        return true;
    }
    
    public bool HasProductList()
    {
        return RW_IAPFetcher.IAPRetrieved;
    }
    
    /// <summary>
    /// Builds the same ", "-joined name list as the Android backend, trimming the final separator.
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
    /// Uses the offer's description as both title and description and a fixed price of 1.99, in the
    /// five-field format RW_IAPItem parses.
    /// </summary>
    public string ProductInfo(string productID)
    {
        string info = string.Empty;
        if (RW_IAPFetcher.IAPRetrieved)
        {
            object offers = RW_IAPFetcher.IAPJson["offers"];
            List<object> IAPOffers = offers as List<object>;
            
            foreach (object offer in IAPOffers)
            {
                Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
                
                string test = IAPOffer["name"] as string;
                if (test.Equals(productID))
                {
                    info = IAPOffer["description"] + 
                            ":" + IAPOffer["description"] + 
                            ":" + 1.99 + 
                            ":USD:" + 
                            IAPOffer["rewardAmount"];
                
                    break;
                }
            }
        }
        return info;
    }
    
    /// <summary>
    /// Sends the give-content message for the first offer with this name, so RW_IAP.ProvideContent
    /// grants the reward with no payment step. An unknown ID sends nothing.
    /// </summary>
    public void PurchaseItem(string productID)
    {
        object offers = RW_IAPFetcher.IAPJson["offers"];
        List<object> IAPOffers = offers as List<object>;
        
        foreach (object offer in IAPOffers)
        {
            Dictionary<string, object> IAPOffer = offer as Dictionary<string, object>;
            
            if (IAPOffer["name"].Equals(productID))
            {
                notificationGameObject.SendMessage(notificationMethodName,
                    "RW_PurchaseEventGiveContent:" + 
                    IAPOffer["type"] + ":" +            //item type
                    IAPOffer["name"] + ":" +            //item name
                    IAPOffer["rewardType"]+ ":" +    //reward type
                    IAPOffer["rewardAmount"]);          //Amount of reward
                
                break;
            }
        }
    }
    
    public void DestroyObject()
    {
        
    }
    #endregion
}
