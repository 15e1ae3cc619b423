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
}
