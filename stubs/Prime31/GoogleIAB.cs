// Stand-in for Prime31's Google IAB plugin: billing answers UNPAID (every purchase is cancelled) unless a test sets GoogleIAB.TestPaid.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	public static bool TestPaid;
	public static Dictionary<string, string> Prices = new Dictionary<string, string>();
	public static List<string> Owned = new List<string>();

	public static void enableLogging(bool shouldEnable) { }

	// A new process: the plugin's listeners, purchases and the test switch are gone.
	public static void Reset() { TestPaid = false; Owned.Clear(); Prices.Clear(); GoogleIABManager.Clear(); }

	/// <summary>
	/// The public key is ignored and billing is always reported as supported on a later SdkLoop
	/// pass, so billingNotSupportedEvent is never raised here, unlike the plugin.
	/// </summary>
	public static void init(string publicKey) { SdkLoop.Post(GoogleIABManager.RaiseBillingSupported); }

	/// <summary>
	/// Inventory queries never fail in this stub, so queryInventoryFailedEvent is never raised.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			string price;
			if (Prices.TryGetValue(sku, out price)) infos.Add(new GoogleSkuInfo { productId = sku, price = price });   // only the products the store has
		}
		List<GooglePurchase> purchases = Owned.ConvertAll(id => new GooglePurchase { productId = id });
		SdkLoop.Post(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, infos));
	}

	public static void purchaseProduct(string sku)
	{
		if (!TestPaid)
		{
			SdkLoop.Post(() => GoogleIABManager.RaisePurchaseFailed("Purchase cancelled", 1));
			return;
		}
		Owned.Add(sku);
		SdkLoop.Post(() => GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku }));
	}

	public static void consumeProduct(string sku)
	{
		if (Owned.Remove(sku)) SdkLoop.Post(() => GoogleIABManager.RaiseConsumeSucceeded(new GooglePurchase { productId = sku }));
		else SdkLoop.Post(() => GoogleIABManager.RaiseConsumeFailed("Item not owned: " + sku));
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void Clear()
	{
		billingSupportedEvent = null; billingNotSupportedEvent = null; queryInventorySucceededEvent = null; queryInventoryFailedEvent = null; purchaseCompleteAwaitingVerificationEvent = null;
		purchaseSucceededEvent = null; purchaseFailedEvent = null; consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
	}
	internal static void RaiseBillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	internal static void RaisePurchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void RaisePurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
	internal static void RaiseConsumeSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
	internal static void RaiseConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
