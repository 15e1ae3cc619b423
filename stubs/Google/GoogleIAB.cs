// Stand-in of the Google billing plug-in (Prime31 IAB).
using System.Collections.Generic;

public static class GoogleIAB
{
	public static void init(string publicKey) { throw new System.NotImplementedException("issue 6"); }
	public static void queryInventory(string[] skus) { throw new System.NotImplementedException("issue 6"); }
	public static void purchaseProduct(string sku, string developerPayload) { throw new System.NotImplementedException("issue 6"); }
	public static void consumeProduct(string sku) { throw new System.NotImplementedException("issue 6"); }
	public static void unbindService() { throw new System.NotImplementedException("issue 6"); }
}

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded,
	}

	public string productId;
	public string orderId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GooglePlayDownloader
{
	public const string PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
}
