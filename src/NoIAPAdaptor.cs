/*
 * Adaptor used when no store module is configured. It creates its listener GameObject and treats
 * every purchase request as an immediate success.
 */
using UnityEngine;

public sealed class NoIAPAdaptor : IAPAdaptor
{
	//-------------------------------------------------------------------------------
	private NoIAPListener _eventListener;

	//-------------------------------------------------------------------------------
	private NoIAPAdaptor()
	{
		_iapModuleType		= IAPModuleType.None;
		_iapCurrencyType	= IAPCurrencyType.Dollar;
		
		// Event Listener 생성.
		var cachedObject = new GameObject("NoIAPListener", typeof(NoIAPListener));
		// The listener component is added when the GameObject is created, so GetComponent finds it
		// here.
		_eventListener = cachedObject.GetComponent<NoIAPListener>();
		_listener = _eventListener;
	}


	//-------------------------------------------------------------------------------
	public static void CreateSingleInstance()
	{
		if( _instance == null ) 
		{
			_instance = new NoIAPAdaptor();
		}
	}
	
	//-------------------------------------------------------------------------------
	public override void ReleaseSelf()
	{
		base.ReleaseSelf();
		_eventListener = null;
	}

	//-------------------------------------------------------------------------------
	public override void PurchaseProduct(CashItemType type)
	{
		// Ignores the item type and contacts no store; the purchase callback, if set, runs
		// synchronously inside this call. Init is not overridden, so _isInit stays false and
		// RestorePurchase returns false.
		if (null != _eventListener && _eventListener.onPurchase != null)
			_eventListener.onPurchase();
	}
}
