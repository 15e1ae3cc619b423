using UnityEngine;

/// <summary>
/// The Olleh, Tstore and Uplus listeners: the store's answers to a purchase, sent by its native
/// side to the listener's object, raise onPurchase, onFailToPurchase or onCancelToPurchase.
/// </summary>
public class StoreIAPListener : IAPListener
{
	#region messages
	// Lives as long as its adaptor, so the store's messages find it.
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void OnPurchased(string productId)
	{
		if(onPurchase != null)
			onPurchase();
	}

	private void OnPurchaseFailed(string productId)
	{
		if(onFailToPurchase != null)
			onFailToPurchase();
	}

	private void OnPurchaseCanceled(string productId)
	{
		if(onCancelToPurchase != null)
			onCancelToPurchase();
	}
	#endregion
}
