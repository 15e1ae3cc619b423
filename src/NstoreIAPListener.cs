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
}
