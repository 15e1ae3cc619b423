// Stand-in of the Google billing plug-in (Prime31 IAB): answers on a later frame; a purchase is unpaid unless a test's own call made it pay.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	// Set by a test before the answer to init: the device has no billing.
	public static bool isBillingUnsupported;

	private static Queue<Action> _answers = new Queue<Action>();
	private static List<GooglePurchase> _owned = new List<GooglePurchase>();
	private static Dictionary<string, string> _prices = new Dictionary<string, string>();
	private static GameObject _manager;
	private static bool _isNextPaid;
	private static int _orderCount;

	static GoogleIAB()
	{
		EngineHost.onReset += () =>
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
			isBillingUnsupported = false;
			_answers.Clear();
			_owned.Clear();
			_prices.Clear();
			_manager = null;
			_isNextPaid = false;
		};
	}

	#region plug-in calls
	public static void init(string publicKey)
	{
		Answer(() =>
		{
			if(isBillingUnsupported)
			{
				billingNotSupportedEvent?.Invoke("Billing is not available");
			}
			else
			{
				billingSupportedEvent?.Invoke();
			}
		});
	}

	// The owned, unconsumed purchases and the store's prices of the skus it has them for.
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(_owned);
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach(string sku in skus)
		{
			if(_prices.ContainsKey(sku))
			{
				infos.Add(new GoogleSkuInfo { productId = sku, price = _prices[sku] });
			}
		}
		Answer(() => queryInventorySucceededEvent?.Invoke(purchases, infos));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if(!_isNextPaid)
		{
			Answer(() => purchaseFailedEvent?.Invoke("The purchase was not paid"));
			return;
		}
		_isNextPaid = false;
		GooglePurchase purchase = OwnPurchase(sku);
		Answer(() => purchaseSucceededEvent?.Invoke(purchase));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = _owned.Find(p => p.productId == sku);
		if(purchase == null)
		{
			Answer(() => consumePurchaseFailedEvent?.Invoke("The item is not owned"));
			return;
		}
		_owned.Remove(purchase);
		Answer(() => consumePurchaseSucceededEvent?.Invoke(purchase));
	}

	public static void unbindService()
	{
	}
	#endregion

	#region test calls
	public static void SetSkuPrice(string sku, string price)
	{
		_prices[sku] = price;
	}

	public static void PayNextPurchase()
	{
		_isNextPaid = true;
	}

	// A paid purchase left unconsumed (also what a paid purchaseProduct leaves).
	public static GooglePurchase OwnPurchase(string sku)
	{
		GooglePurchase purchase = new GooglePurchase { productId = sku, orderId = "order." + (++_orderCount), purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
		_owned.Add(purchase);
		return purchase;
	}
	#endregion

	// Each answer is a native message to the manager object, so it arrives on a later frame.
	private static void Answer(Action answer)
	{
		if(_manager == null)
		{
			_manager = new GameObject("GoogleIABManager", typeof(GoogleIABManager));
			UnityEngine.Object.DontDestroyOnLoad(_manager);
		}
		_answers.Enqueue(answer);
		EngineHost.UnitySendMessage("GoogleIABManager", "OnAnswer", null);
	}

	internal static void Deliver()
	{
		_answers.Dequeue()();
	}
}

// The plug-in's manager object: receives its native messages.
public class GoogleIABManager : MonoBehaviour
{
	private void OnAnswer(string message)
	{
		GoogleIAB.Deliver();
	}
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
