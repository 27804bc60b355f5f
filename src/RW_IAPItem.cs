/*
 * Holds the store details of one product, parsed from a colon-separated string in the order title,
 * description, price, currency code, reward amount. When the string is null, empty or does not
 * have exactly five fields, a message is logged and every property stays null.
 */
using UnityEngine;

public class RW_IAPItem
{
    public RW_IAPItem()
    {
        
    }
    
    public RW_IAPItem(string param)
    {
        if (param == null)
        {
            RW_Log.Warning("Could not find IAP");
            return;
        }
        
        if (!string.IsNullOrEmpty(param))
        {
            // A colon inside any field changes the field count, so the whole string is rejected.
            string [] split = param.Split(new char[] {':'});
            
            //0 = Title
            //1 = Description
            //2 = Price
            //3 = CurrencyCode
            //4 = Amount
            if (split.Length == 5)
            {
                title = split[0];
                //    alt name
                title = title.Replace(" (Burt Destruction)", string.Empty);

                description = split[1];
                price = split[2];
                currencyCode = split[3];
                rewardAmount = split[4];
            }
            else
            {
                RW_Log.Warning("RW_IAPItem got wrong number of parameters: " + split.Length);
            }
        }
        else
        {
            RW_Log.Error("IAPItem param is null or empty");
        }
    }
    
    public string title { get; set; }
    public string description { get; set; }
    public string price { get; set; }
    public string currencyCode { get; set; }
    /// <summary>
    /// Currency code first, for example "USD" and "1.99" give "USD 1.99".
    /// </summary>
    public string formattedPrice
    {
        get
        {
            return string.Format("{0} {1}", currencyCode, price);
        }
    }
    
    public string rewardAmount { get; set; }
    
    public override string ToString()
    {
        return string.Format("[IAP Item: title={0}, description={1}, price={2}, currencyCode={3}, rewardAmount={4}]", title, description, price, currencyCode, rewardAmount);
    }
}
