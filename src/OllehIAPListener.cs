using UnityEngine;

/// <summary>
/// Receives the store's answers to a purchase, sent by its native side to this object.
/// </summary>
public class OllehIAPListener : IAPListener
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
