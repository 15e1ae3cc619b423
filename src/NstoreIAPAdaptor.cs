/*
 * Drives purchases and restores through Java methods on the current Android activity and keeps a
 * saved record of pending payments in CommonSaveData. During a purchase, OnReceivedPaymentSeq
 * writes the amount and payment ID into a free slot and saves; OnPaymentCompleted,
 * OnPaymentCanceled or OnError then clears or abandons that slot. RestorePurchase later asks the
 * store about each slot that still holds an amount. OnReceivedReceipt credits the slot and OnError
 * with ERV050 drops it, and each answer starts the check of the next slot. A small state machine
 * allows one operation at a time and queues one purchase request until the busy operation ends.
 */
using UnityEngine;
using System.Collections;

public sealed class NstoreIAPAdaptor : IAPAdaptor
{
	//-------------------------------------------------------------------------------
	private static string _appID;
	private static string _iapKey;
	private static string _verificationKey;
	/// <summary>
	/// Product IDs in Sefirah500, Sefirah1100, Sefirah1700 order, filled by the constructor.
	/// </summary>
	private	static string[]	_productIds = new string[3];

	//-------------------------------------------------------------------------------
	private AndroidJavaClass _unityPlayerClass;
	private AndroidJavaObject _currentActivity;
	private NstoreIAPListener _eventListener;
	private NstoreIAPState _currentState;
	private CashItemType _currentCashItem;
	private NstoreIAPState _reservedState;
	private CashItemType _reservedCashItem;
	/// <summary>
	/// Slot in the purchase arrays for the purchase in flight; -1 when there is none.
	/// </summary>
	private int _currentIndex = -1;
	/// <summary>
	/// Slot being checked by a restore; -1 when there is none.
	/// </summary>
	private int _restoreIndex = -1;
	/// <summary>
	/// False only between OnReceivedPaymentSeq and the next store callback, meaning a payment ID
	/// has been stored but its outcome has not arrived.
	/// </summary>
	private bool _isReceivedCB = true;

	//-------------------------------------------------------------------------------
	private NstoreIAPAdaptor()
	{
		_appID = "YOUR_NSTORE_APP_ID";
		_iapKey = "YOUR_NSTORE_IAP_KEY";
		_verificationKey = "YOUR_NSTORE_VERIFICATION_KEY";
		_productIds[0] = "1000000403";
		_productIds[1] = "1000000404";
		_productIds[2] = "1000000405";

		_iapModuleType		= IAPModuleType.Nstore;
		_iapCurrencyType	= IAPCurrencyType.Won;
		
		// Event Listener 생성.
		var cachedObject = new GameObject("NstoreIAPListener", typeof(NstoreIAPListener));
		_eventListener = cachedObject.GetComponent<NstoreIAPListener>();
		_listener = _eventListener;
		// Each handler is subscribed here and removed in ReleaseSelf; Java callbacks reach them
		// through the listener component.
		_eventListener.onPaymentCompleted += OnPaymentCompleted;
		_eventListener.onPaymentCanceled += OnPaymentCanceled;
		_eventListener.onError += OnError;
		_eventListener.onReceivedReceipt += OnReceivedReceipt;
		_eventListener.onReceivedPaymentSeq += OnReceivedPaymentSeq;
		
		// Get Current Activity.
		_unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The standard Unity way to obtain the running Android activity; every later store call
		// goes through this object.
		_currentActivity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		// ARM 검증..
		if( BuildSetting.CHECK_ARM == true ) 
		{
			_currentActivity.Call("verifyApp", _appID);		
		}
	}


	//-------------------------------------------------------------------------------
	public static void CreateSingleInstance()
	{
		if( _instance == null ) 
		{
			_instance = new NstoreIAPAdaptor();
		}
	}

	//-------------------------------------------------------------------------------
	public override void ReleaseSelf()
	{
		base.ReleaseSelf();
		
		_eventListener.onPaymentCompleted -= OnPaymentCompleted;
		_eventListener.onPaymentCanceled -= OnPaymentCanceled;
		_eventListener.onError -= OnError;
		_eventListener.onReceivedReceipt -= OnReceivedReceipt;
		_eventListener.onReceivedPaymentSeq -= OnReceivedPaymentSeq;
		
		_unityPlayerClass	= null;
		_currentActivity	= null;
		_eventListener = null;
	}

	//-------------------------------------------------------------------------------
	public override void Init()
	{
		if( _isInit == false )
		{
			_isInit = true;
			// The type name passed here equals the name given to the listener GameObject in the
			// constructor. _isInit is set before the call, so a second Init does nothing even if
			// this call throws.
			_currentActivity.Call("initIAP", _appID, _iapKey, _verificationKey, _eventListener.GetType().ToString() );
		}
	}
	
	//-------------------------------------------------------------------------------
	public override void PurchaseProduct(CashItemType type)
	{
		if( _isInit == false )
		{
			return;
		}
		// While another operation runs, only the latest request is kept, so a second queued
		// purchase overwrites the first. RunReservedState replays it once the state returns to
		// None.
		if( ChangeState(NstoreIAPState.Purchase) == false )
		{
			GameManager.instance.ShowWaitingPopup();
			_reservedState = NstoreIAPState.Purchase;
			_reservedCashItem = type;
			return;
		}
		string productID = null;
		switch(type)
		{
		case CashItemType.Sefirah500:
			productID = _productIds[0];
			break;
			
		case CashItemType.Sefirah1100:
			productID = _productIds[1];
			break;
			
		case CashItemType.Sefirah1700:
			productID = _productIds[2];
			break;
		}
		// The price is sent as text together with the product ID and the item type name.
		string price = CRCashItemData.GetPriceOfCashItem(type).ToString();
		if( productID != null )
		{
			_currentCashItem = type;
			GameManager.instance.ShowWaitingPopup();
			// The state stays Purchase until a payment, cancel or error callback sets it back to
			// None.
			_currentActivity.Call("purchaseItem", productID, price, type.ToString() );
		}
	}
	
	//-------------------------------------------------------------------------------
	public override bool RestorePurchase()
	{
		if( _isInit == false )
		{
			return false;
		}
		// A payment ID was saved but no outcome followed. The state is forced back to None so the
		// restore can start, and the saved slot is then checked like any other.
		if( _isReceivedCB == false )
		{
			// 서버에서 아직 구매확인이 안된 경우 패치함.
			_isReceivedCB = true;
			GameManager.instance.HideWaitingPopup();
			ChangeState( NstoreIAPState.None );
		}
		bool ret = false;
		if( ChangeState(NstoreIAPState.Restore) == true )
		{
			CommonSaveData data = GameManager.instance.commonSaveData;
			int iCount = data._purchasedSefirahs.Length;
			// Only the first slot holding both an amount and an ID is checked; the remaining slots
			// are reached because each answer calls RestorePurchase again. With slots [500, 0,
			// 1100], slot 0 is checked first, then slot 2.
			for( int i = 0 ; i < iCount ; i++ )
			{
				if( 0 < data._purchasedSefirahs[i] && data._purchaseIds[i] != null )
				{
					ret = true;
					_restoreIndex = i;
					_currentActivity.Call("checkPayment", data._purchaseIds[i] );
					break;
				}
			}
			// With nothing to check, the Restore state is released at once and false is returned.
			if( ret == false )
			{
				ChangeState( NstoreIAPState.None );
			}
		}
		return ret;
	}

	//-------------------------------------------------------------------------------
	private enum NstoreIAPState
	{
		None,
		Init,
		Purchase,
		Restore,
	}
	//-------------------------------------------------------------------------------
	private bool ChangeState(NstoreIAPState changingState)
	{
		bool isChanged = false;
		switch( _currentState )
		{
		case NstoreIAPState.None:
			_currentState = changingState;
			isChanged = true;
			break;
			
		case NstoreIAPState.Init:
		case NstoreIAPState.Purchase:
		case NstoreIAPState.Restore:
			if( changingState == NstoreIAPState.None )
			{
				_currentState = changingState;
				isChanged = true;	
			}
			break;
		}
		return isChanged;
	}

	//-------------------------------------------------------------------------------
	private void RunReservedState()
	{
		// Called when a restore chain ends. It replays a queued purchase, or hides the waiting
		// popup when nothing is queued.
		switch( _reservedState )
		{
		case NstoreIAPState.Purchase:
			_reservedState = NstoreIAPState.None;
			PurchaseProduct(_reservedCashItem);
			break;
		case NstoreIAPState.None:
			GameManager.instance.HideWaitingPopup();
			break;
		}
	}
	//-------------------------------------------------------------------------------
	private void OnPaymentCompleted(string result)
	{
		_isReceivedCB = true;
		// The completed payment no longer needs its pending record, so the slot is freed and
		// saved. This method adds nothing to _ownSefirahs; it only calls onPurchase.
		if( -1 < _currentIndex )
		{
			CommonSaveData data = GameManager.instance.commonSaveData;
			data._purchasedSefirahs[_currentIndex] = 0;
			data._purchaseIds[_currentIndex] = null;
			GameManager.instance.SaveProfile();
			_currentIndex = -1;
		}
		
		GameManager.instance.HideWaitingPopup();
		ChangeState( NstoreIAPState.None );
		if( _eventListener.onPurchase != null )
		{
			_eventListener.onPurchase();
		}
	}
	
	//-------------------------------------------------------------------------------
	private void OnPaymentCanceled()
	{
		_isReceivedCB = true;
		// A canceled payment's pending record is discarded the same way as a completed one.
		if( -1 < _currentIndex )
		{
			CommonSaveData data = GameManager.instance.commonSaveData;
			data._purchasedSefirahs[_currentIndex] = 0;
			data._purchaseIds[_currentIndex] = null;
			GameManager.instance.SaveProfile();
			_currentIndex = -1;
		}
		
		GameManager.instance.HideWaitingPopup();
		ChangeState( NstoreIAPState.None );
		if( _eventListener.onCancelToPurchase != null )
		{
			_eventListener.onCancelToPurchase();
		}
	}
	
	//-------------------------------------------------------------------------------
	private void OnError(string result)
	{
		_isReceivedCB = true;
		Hashtable json = result.hashtableFromJson();
		string code = json["code"] as string;
		// In the None or Init state an error only resets _isReceivedCB.
		switch( _currentState )
		{
		case NstoreIAPState.Restore:
			// The slot is dropped and the next pending slot is checked; when none remain, the
			// queued work runs.
			if( code != null && code.Equals("ERV050") == true )
			{
				// 해당 거래가 존재하지 않습니다.
				CommonSaveData data = GameManager.instance.commonSaveData;
				data._purchasedSefirahs[_restoreIndex] = 0;
				data._purchaseIds[_restoreIndex] = null;
				GameManager.instance.SaveProfile();
				_restoreIndex = -1;
				ChangeState( NstoreIAPState.None );
				bool isProgressed = RestorePurchase();
				if( isProgressed == false )
				{
					RunReservedState();
				}
			}
			else
			{
				// 모르는 오류
				_restoreIndex = -1;
				ChangeState( NstoreIAPState.None );
				RunReservedState();
			}
			break;
		case NstoreIAPState.Purchase:
			// The slot written by OnReceivedPaymentSeq, if any, is only unlinked, not cleared, so
			// its payment can still be restored later.
			_currentIndex = -1;
			GameManager.instance.HideWaitingPopup();
			ChangeState( NstoreIAPState.None );
			if( _eventListener.onFailToPurchase != null )
			{
				_eventListener.onFailToPurchase();
			}
			string message = json["message"] as string;
			// The store's error message is shown through a Java toast.
			_currentActivity.Call("showToast", message);
			break;
		}
	}

	//-------------------------------------------------------------------------------
	private void OnReceivedReceipt(string result)
	{
		_isReceivedCB = true;
		Hashtable json = result.hashtableFromJson();
		string paymentId = json["paymentSeq"] as string;
		CommonSaveData data = GameManager.instance.commonSaveData;
		// Credits only when the receipt's paymentSeq matches the ID saved in the slot being
		// restored; otherwise the slot stays as it was. A slot holding 1100 with a matching ID
		// adds 1100 to _ownSefirahs and is freed.
		if(-1 < _restoreIndex && paymentId != null && paymentId.Equals(data._purchaseIds[_restoreIndex]) == true )
		{
			// 재화를 주어야함.
			data._ownSefirahs += data._purchasedSefirahs[_restoreIndex];
			data._purchasedSefirahs[_restoreIndex] = 0;
			data._purchaseIds[_restoreIndex] = null;
			GameManager.instance.SaveProfile();
			
			if( _eventListener.onRestorePurchase != null )
			{
				_eventListener.onRestorePurchase();
			}
		}
		// Whether credited or not, the restore moves on to the next slot, and the queued purchase
		// runs once no slots remain.
		_restoreIndex = -1;
		ChangeState( NstoreIAPState.None );
		bool isProgressed = RestorePurchase();
		if( isProgressed == false )
		{
			RunReservedState();
		}
	}

	//-------------------------------------------------------------------------------
	private void OnReceivedPaymentSeq(string paymentId)
	{
		_isReceivedCB = true;
		CommonSaveData data = GameManager.instance.commonSaveData;
		int iCount = data._purchasedSefirahs.Length;
		for( int i = 0 ; i < iCount ; i++ )
		{
			// Uses the first free slot. If all three slots are taken, nothing is recorded,
			// _currentIndex stays -1 and the later outcome callbacks clear nothing.
			if( data._purchasedSefirahs[i] == 0 )
			{
				// The amount comes from the item saved when the purchase started, not from the
				// callback.
				data._purchasedSefirahs[i] = CRCashItemData.GetDataOfCashItem(_currentCashItem)._amount;
				data._purchaseIds[i] = paymentId;
				GameManager.instance.SaveProfile();
				_currentIndex = i;
				// 서버 응답 전까지 구매 안됨.
				_isReceivedCB = false;
				break;
			}
		}
	}
}
