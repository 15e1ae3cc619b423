// Stand-in of the Korean stores' native side (com.unity3d.player.UnityPlayer.currentActivity): answers by messages to the listener object; a purchase is unpaid unless a test's own call made it pay.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

		static UnityPlayer()
		{
			EngineHost.onReset += () => currentActivity = new UnityPlayerActivity();
		}
	}

	public class UnityPlayerActivity
	{
		private const string PAID = "paid";
		private const string CANCELED = "canceled";

		private string _listener;
		private int _initCount;
		private string _productId;
		private string _toast;
		private string _nextAnswer;
		private HashSet<string> _paidPayments = new HashSet<string>();

		#region native calls
		// The licence check: the app is never licensed here, so it always refuses.
		public void verifyApp()
		{
			Debug.Log("verifyApp: licence refused");
		}

		public void verifyApp(string appId)
		{
			verifyApp();
		}

		public void initIAP(string appId, string listener)
		{
			_listener = listener;
			_initCount++;
		}

		public void initIAP(string appId, string listener, string needVerify)
		{
			initIAP(appId, listener);
		}

		public void initIAP(string appId, string iapKey, string verificationKey, string listener)
		{
			initIAP(appId, listener);
		}

		// Olleh, Tstore, Uplus: bought, cancelled or failed.
		public void purchaseItem(string productId)
		{
			_productId = productId;
			Send(_nextAnswer == PAID ? "OnPurchased" : _nextAnswer == CANCELED ? "OnPurchaseCanceled" : "OnPurchaseFailed", productId);
			_nextAnswer = null;
		}

		// Nstore: the payment's number first (unique across starts, as the save keeps unpaid ones),
		// then completed, cancelled or an error.
		public void purchaseItem(string productId, string price, string itemName)
		{
			_productId = productId;
			string paymentSeq = "payment." + Guid.NewGuid().ToString("N");
			Send("OnReceivedPaymentSeq", paymentSeq);
			if(_nextAnswer == PAID)
			{
				_paidPayments.Add(paymentSeq);
				Send("OnPaymentCompleted", Receipt(paymentSeq));
			}
			else if(_nextAnswer == CANCELED)
			{
				Send("OnPaymentCanceled", null);
			}
			else
			{
				Send("OnError", "{\"code\":\"ERR001\",\"message\":\"The payment was not made.\"}");
			}
			_nextAnswer = null;
		}

		public void checkPayment(string paymentSeq)
		{
			if(_paidPayments.Contains(paymentSeq))
			{
				Send("OnReceivedReceipt", Receipt(paymentSeq));
			}
			else
			{
				Send("OnError", "{\"code\":\"ERV050\",\"message\":\"No such payment.\"}");
			}
		}

		public void showToast(string message)
		{
			_toast = message;
		}
		#endregion

		#region test calls
		public string listener
		{
			get { return _listener; }
		}

		public int initCount
		{
			get { return _initCount; }
		}

		public string productId
		{
			get { return _productId; }
		}

		public string toast
		{
			get { return _toast; }
		}

		public void PayNextPurchase()
		{
			_nextAnswer = PAID;
		}

		public void CancelNextPurchase()
		{
			_nextAnswer = CANCELED;
		}

		// The store completed this payment although the game never heard that it did.
		public void ConfirmPayment(string paymentSeq)
		{
			_paidPayments.Add(paymentSeq);
		}
		#endregion

		private void Send(string method, string message)
		{
			if(_listener != null)
			{
				EngineHost.UnitySendMessage(_listener, method, message);
			}
		}

		private static string Receipt(string paymentSeq)
		{
			return "{\"paymentSeq\":\"" + paymentSeq + "\"}";
		}
	}
}
