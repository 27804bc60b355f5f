// Stand-in for Prime31's Google Play billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): answers unpaid, so a purchase fails.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A product bought and not yet consumed.
/// </summary>
public class GooglePurchase
{
	public string productId;
}

/// <summary>
/// What the store says about a product. There is no store here, so the details are placeholders
/// made from the product id.
/// </summary>
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price + ", description: " + description;
	}
}

/// <summary>
/// The billing calls. Every answer arrives as a GoogleIABManager event on a later frame, as it
/// would from the device. Billing is reported supported, but no payment can be made: a purchase
/// fails with purchaseFailedEvent.
/// </summary>
public static class GoogleIAB
{
	static bool bound;
	static bool logging;

	static void Log(string text)
	{
		if (logging)
			Debug.Log("GoogleIAB: " + text);
	}

	public static void init(string publicKey)
	{
		bound = true;
		Log("init");
		GoogleIABManager.Later(GoogleIABManager.RaiseBillingSupported);
	}

	public static void enableLogging(bool shouldEnable)
	{
		logging = shouldEnable;
	}

	/// <summary>
	/// Answers with no owned purchases (nothing is ever bought) and a placeholder description of
	/// each sku.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		Log("queryInventory " + string.Join(", ", skus));
		if (!bound)
		{
			GoogleIABManager.Later(() => GoogleIABManager.RaiseQueryInventoryFailed("billing service is not bound; call init first"));
			return;
		}
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			infos.Add(new GoogleSkuInfo
			{
				productId = sku,
				title = sku,
				description = sku + " (billing stand-in: not sold here)",
				price = "n/a",
			});
		}
		GoogleIABManager.Later(() => GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), infos));
	}

	public static void purchaseProduct(string sku)
	{
		Log("purchaseProduct " + sku);
		GoogleIABManager.Later(() => GoogleIABManager.RaisePurchaseFailed(
			"Billing is a stand-in here and takes no payment; " + sku + " was not bought (unpaid)"));
	}

	/// <summary>
	/// Uses up an owned product so it can be bought again; nothing is owned here, so it fails.
	/// </summary>
	public static void consumeProduct(string sku)
	{
		Log("consumeProduct " + sku);
		GoogleIABManager.Later(() => GoogleIABManager.RaiseConsumePurchaseFailed(sku + " is not owned"));
	}

	public static void unbindService()
	{
		Log("unbindService");
		bound = false;
	}
}

/// <summary>
/// The billing events. An object of this class, made on first use and kept across scene loads,
/// raises the queued answers in its Update.
/// </summary>
public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	// Never raised here (billing is always reported supported, nothing awaits verification, no
	// payment is taken), but the game subscribes to them.
#pragma warning disable 67
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
#pragma warning restore 67
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static readonly List<Action> pending = new List<Action>();
	static GoogleIABManager runner;

	internal static void Later(Action answer)
	{
		if (runner == null)
		{
			// Answers queued for a runner that is gone belong to a world that is gone too.
			pending.Clear();
			GameObject go = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<GoogleIABManager>();
		}
		pending.Add(answer);
	}

	void Update()
	{
		Action[] due = pending.ToArray();
		pending.Clear();
		foreach (Action answer in due)
			answer();
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null)
			queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null)
			consumePurchaseFailedEvent(error);
	}
}
