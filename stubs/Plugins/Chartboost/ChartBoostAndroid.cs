// Stand-in for the Chartboost Android ad plug-in: caches and shows nothing, logs each call.
using UnityEngine;

public static class ChartBoostAndroid
{
	public static void init(string appId, string appSignature)
	{
		Debug.Log("ChartBoostAndroid.init: no ad network here (app id " + appId + ")");
	}

	public static void cacheInterstitial(string location)
	{
		Debug.Log("ChartBoostAndroid.cacheInterstitial(" + (location ?? "default") + "): nothing cached");
	}

	public static void showInterstitial(string location)
	{
		Debug.Log("ChartBoostAndroid.showInterstitial(" + (location ?? "default") + "): nothing shown");
	}
}
