/*
 * Forwards purchases for the Uplus module to the Android activity, following the same construct,
 * Init once, then purchase sequence as the Tstore adaptor. Verification at construction passes
 * _armID rather than the app ID, and Init passes a third verify argument to initIAP. This class
 * keeps no purchase state and subscribes no listener handlers.
 */
using UnityEngine;

public sealed class UplusIAPAdaptor : IAPAdaptor
{
	//-------------------------------------------------------------------------------
	private static string _appID;
	private static string _armID;
	/// <summary>
	/// The table is static and refilled on each construction, ordered Sefirah500, Sefirah1100,
	/// Sefirah1700.
	/// </summary>
	private	static string[]	_productIds = new string[3];
	
	//-------------------------------------------------------------------------------
	private AndroidJavaClass _unityPlayerClass;
	private AndroidJavaObject _currentActivity;
	private UplusIAPListener _eventListener;
	
	//-------------------------------------------------------------------------------
	private UplusIAPAdaptor()
	{
		_appID = "YOUR_UPLUS_APP_ID";
		_armID = string.Empty;
		_productIds[0] = "Q02D10482884";
		_productIds[1] = "Q02D10482883";
		_productIds[2] = "Q02D10482882";

		_iapModuleType		= IAPModuleType.Uplus;
		_iapCurrencyType	= IAPCurrencyType.Won;
		
		// Event Listener 생성.
		var cachedObject = new GameObject("UplusIAPListener", typeof(UplusIAPListener));
		_eventListener = cachedObject.GetComponent<UplusIAPListener>();
		_listener = _eventListener;
		
		// Get Current Activity.
		_unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_currentActivity = _unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		// ARM 검증..
		if( BuildSetting.CHECK_ARM == true ) 
		{
			_currentActivity.Call("verifyApp", _armID);		
		}
	}

	//-------------------------------------------------------------------------------
	public static void CreateSingleInstance()
	{
		if( _instance == null ) 
		{
			_instance = new UplusIAPAdaptor();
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
// uplus는 별도의 게임서버가 필요없이 processTest()에서 바로 실구매 테스트를 하기위한 기본값으로 호출합니다. 
			string bNeedVerify = "true";
			// The verify flag is passed as the string "true", not as a boolean, so the Java method
			// receives three string arguments.
			_currentActivity.Call("initIAP", _appID, _eventListener.GetType().ToString(), bNeedVerify );
		}
	}
	
	//-------------------------------------------------------------------------------
	public override void PurchaseProduct(CashItemType type)
	{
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
		// An unknown item type sends nothing and reports nothing.
		if( productID != null )
		{
			_currentActivity.Call("purchaseItem", productID );
		}
	}
}
