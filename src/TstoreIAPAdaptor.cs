/*
 * Forwards purchases for the Tstore module to the Android activity. The constructor fills the
 * product ID table, creates the listener GameObject, fetches the current activity and may call
 * verifyApp with the app ID. Init sends the app ID and listener type name once, and
 * PurchaseProduct maps the item type to its ID and calls purchaseItem. This class keeps no
 * purchase state and subscribes no listener handlers.
 */
using UnityEngine;

public sealed class TstoreIAPAdaptor : IAPAdaptor
{
	//-------------------------------------------------------------------------------
	private static string _appID;
	/// <summary>
	/// The table is static, so every construction refills the same shared array, ordered
	/// Sefirah500, Sefirah1100, Sefirah1700.
	/// </summary>
	private	static string[]	_productIds = new string[3];
	
	//-------------------------------------------------------------------------------
	private AndroidJavaClass _unityPlayerClass;
	private AndroidJavaObject _currentActivity;
	private TstoreIAPListener _eventListener;
	
	//-------------------------------------------------------------------------------
	private TstoreIAPAdaptor()
	{
		_appID = "YOUR_TSTORE_APP_ID";
		_productIds[0] = "0901212182";
		_productIds[1] = "0901212181";
		_productIds[2] = "0901212180";
		
		_iapModuleType		= IAPModuleType.Tstore;
		_iapCurrencyType	= IAPCurrencyType.Won;
		
		// Event Listener 생성.
		var cachedObject = new GameObject("TstoreIAPListener", typeof(TstoreIAPListener));
		_eventListener = cachedObject.GetComponent<TstoreIAPListener>();
		_listener = _eventListener;
		
		// Get Current Activity.
		_unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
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
			_instance = new TstoreIAPAdaptor();
		}
	}
	
	//-------------------------------------------------------------------------------
	public override void ReleaseSelf()
	{
		base.ReleaseSelf();

		_unityPlayerClass	= null;
		_currentActivity	= null;
		_eventListener		= null;
	}
	
	//-------------------------------------------------------------------------------
	public override void Init()
	{
		if( _isInit == false )
		{
			_isInit = true;
			// _isInit is set before the call, so later calls never initialise again.
			_currentActivity.Call("initIAP", _appID, _eventListener.GetType().ToString() );
		}
	}
	
	//-------------------------------------------------------------------------------
	public override void PurchaseProduct(CashItemType type)
	{
		// This does not check _isInit, so the call reaches the activity even before Init.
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
		if( productID != null )
		{
			_currentActivity.Call("purchaseItem", productID );
		}
	}
}
