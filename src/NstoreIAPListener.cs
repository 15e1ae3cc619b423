using UnityEngine;
using System;

/// <summary>
/// Receives the messages the store's native side sends to this object.
/// </summary>
public class NstoreIAPListener : IAPListener
{
	public event Action<string> onPaymentCompleted;
	public event Action onPaymentCanceled;
	public event Action<string> onError;
	public event Action<string> onReceivedReceipt;
	public event Action<string> onReceivedPaymentSeq;

	#region messages
	// Lives as long as its adaptor, so the store's messages find it.
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void OnPaymentCompleted(string result)
	{
		if(onPaymentCompleted != null)
			onPaymentCompleted(result);
	}

	private void OnPaymentCanceled(string result)
	{
		if(onPaymentCanceled != null)
			onPaymentCanceled();
	}

	private void OnError(string json)
	{
		if(onError != null)
			onError(json);
	}

	private void OnReceivedReceipt(string json)
	{
		if(onReceivedReceipt != null)
			onReceivedReceipt(json);
	}

	private void OnReceivedPaymentSeq(string paymentSeq)
	{
		if(onReceivedPaymentSeq != null)
			onReceivedPaymentSeq(paymentSeq);
	}
	#endregion
}
