using UnityEngine;

public class RW_AdNetworks
{
	public RW_AdNetworks()
	{
	}

	// Returns true if this is the android platform.
	public static bool IsOkToCall()
	{
		// Every ad call is gated on this, so on other platforms they do nothing.
		return Application.platform == RuntimePlatform.Android;
	}

	// This initializes the ad networks.
	public static void RegisterNetworks()
	{
		// Only Android
		if (IsOkToCall() == true)
		{	
			// pass in your Chartboost appId and appSignature:
			ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
		}
	}
	
	public static void CacheInterstitial()
	{
		// Android
		if (IsOkToCall() == true)
		{
			// Preloads an interstitial without a location, so a later ShowInterstitial can display
			// it without waiting.
			ChartBoostAndroid.cacheInterstitial(null);
		}	
	}
	
	public static void ShowInterstitial(string location)
	{
		// Android
		if (IsOkToCall() == true)
		{
			ChartBoostAndroid.showInterstitial(location);
		}	
	}
}
