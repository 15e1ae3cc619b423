/*
 * Forwards purchases for the Olleh module to the Android activity. The constructor creates the
 * listener GameObject, fetches the current activity and may call verifyApp. Init passes the app ID
 * and the listener type name once, and PurchaseProduct sends a fixed product code. Unlike the
 * Nstore adaptor, this class keeps no purchase state, subscribes no handlers and does not check
 * _isInit before buying.
 */
using UnityEngine;

public sealed class OllehIAPAdaptor : IAPAdaptor
{
	//-------------------------------------------------------------------------------
	private static string _appID;

	//-------------------------------------------------------------------------------
	private AndroidJavaClass _unityPlayerClass;
	private AndroidJavaObject _currentActivity;
	private OllehIAPListener _eventListener;
	
	//-------------------------------------------------------------------------------
	private OllehIAPAdaptor()
	{
		_appID = "YOUR_OLLEH_APP_ID";

		_iapModuleType		= IAPModuleType.Olleh;
		_iapCurrencyType	= IAPCurrencyType.Won;
		
		// Event Listener 생성.
		var cachedObject = new GameObject("OllehIAPListener", typeof(OllehIAPListener));
		_eventListener = cachedObject.GetComponent<OllehIAPListener>();
		_listener = _eventListener;
		
		// Get Current Activity.
		_unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_currentActivity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		// ARM 검증..
		if( BuildSetting.CHECK_ARM == true ) 
		{
			// Called here with no arguments, unlike in the other store adaptors.
			_currentActivity.Call("verifyApp");		
		}
	}	

	//-------------------------------------------------------------------------------
	public static void CreateSingleInstance()
	{
		if( _instance == null ) 
		{
			_instance = new OllehIAPAdaptor();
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
			// The type name equals the listener GameObject's name. _isInit is set first, so
			// repeated calls do nothing.
			_currentActivity.Call("initIAP", _appID, _eventListener.GetType().ToString() );
		}
	}
	
	//-------------------------------------------------------------------------------
	public override void PurchaseProduct(CashItemType type)
	{
		string productID = null;
		switch(type)
		{
		case CashItemType.Sefirah500:
			productID = "0001";
			break;
			
		case CashItemType.Sefirah1100:
			productID = "0002";
			break;
			
		case CashItemType.Sefirah1700:
			productID = "0003";
			break;
		}

		// An item type outside the three known ones sends nothing and reports nothing.
		if( productID != null )
		{
			_currentActivity.Call("purchaseItem", productID );
		}
	}
}
