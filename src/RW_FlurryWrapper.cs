using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's analytics calls. No analytics service is reachable here, so each event is logged.
/// </summary>
public static class RW_FlurryWrapper
{
	public static void LogEvent(string eventName)
	{
		RW_Log.Log("Analytics event: " + eventName);
	}

	public static void LogEventWithParams(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
		{
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		RW_Log.Log("Analytics event: " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
	}

	/// <summary>
	/// from names what the screen was opened from, when known.
	/// </summary>
	public static void OnScreenVisited(string screen, string from = null)
	{
		if (string.IsNullOrEmpty(from))
		{
			LogEvent("Screen visited: " + screen);
		}
		else
		{
			LogEvent("Screen visited: " + screen + " from " + from);
		}
	}

	public static void OnStoreTabSelected(string tab)
	{
		LogEvent("Store tab selected: " + tab);
	}

	public static void OnPurchaseSucceeded(string productId)
	{
		LogEvent("Purchase succeeded: " + productId);
	}

	public static void OnPurchaseRestored(string productId)
	{
		LogEvent("Purchase restored: " + productId);
	}

	public static void OnPurchaseFailed(string productId, string reason)
	{
		LogEvent("Purchase failed: " + productId + " (" + reason + ")");
	}
}
