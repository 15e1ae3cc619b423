/*
 * Relays the GoogleIAB plug-in's static billing events as instance events of this listener, so
 * other code subscribes here rather than on the plug-in. Awake hooks one lambda onto each plug-in
 * event. Each lambda looks for subscribers at the moment the callback fires, so subscribers added
 * after Awake still hear later callbacks. A callback with no subscribers does nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Receives the Google billing plug-in's callbacks.
/// </summary>
public class GoogleIAPListener : IAPListener
{
	public event Action onBillingSupportedEvent;
	public event Action<string> onBillingNotSupportedEvent;
	public event Action<List<GooglePurchase>, List<GoogleSkuInfo>> onQueryInventorySucceededEvent;
	public event Action<string> onQueryInventoryFailedEvent;
	public event Action<GooglePurchase> onPurchaseSucceededEvent;
	public event Action<string> onPurchaseFailedEvent;
	public event Action<GooglePurchase> onConsumePurchaseSucceededEvent;
	public event Action<string> onConsumePurchaseFailedEvent;

	#region unity
	// Lives as long as its adaptor; passes each plug-in callback on as its own event.
	private void Awake()
	{
		// Keeps this object alive when a level loads, so the hooked lambdas keep a live listener
		// to call into.
		DontDestroyOnLoad(gameObject);
		GoogleIAB.billingSupportedEvent += () => { if(onBillingSupportedEvent != null) onBillingSupportedEvent(); };
		GoogleIAB.billingNotSupportedEvent += error => { if(onBillingNotSupportedEvent != null) onBillingNotSupportedEvent(error); };
		GoogleIAB.queryInventorySucceededEvent += (purchases, skus) => { if(onQueryInventorySucceededEvent != null) onQueryInventorySucceededEvent(purchases, skus); };
		GoogleIAB.queryInventoryFailedEvent += error => { if(onQueryInventoryFailedEvent != null) onQueryInventoryFailedEvent(error); };
		GoogleIAB.purchaseSucceededEvent += purchase => { if(onPurchaseSucceededEvent != null) onPurchaseSucceededEvent(purchase); };
		GoogleIAB.purchaseFailedEvent += error => { if(onPurchaseFailedEvent != null) onPurchaseFailedEvent(error); };
		GoogleIAB.consumePurchaseSucceededEvent += purchase => { if(onConsumePurchaseSucceededEvent != null) onConsumePurchaseSucceededEvent(purchase); };
		GoogleIAB.consumePurchaseFailedEvent += error => { if(onConsumePurchaseFailedEvent != null) onConsumePurchaseFailedEvent(error); };
	}
	#endregion
}
