/*
 * Base class for the store-specific purchase adaptors and the holder of their single shared
 * instance. The instance property builds it lazily: CreateSingleInstance picks a concrete adaptor
 * from BuildSetting.IAP_MODULE_TYPE, and that subclass's own CreateSingleInstance assigns the
 * static _instance. Callers call Init before PurchaseProduct or RestorePurchase and receive
 * results through the IAPListener exposed by listener.
 */
using UnityEngine;

public abstract class IAPAdaptor
{
	/// <summary>
	/// Matches the three cash items and the three purchase slots kept in CommonSaveData.
	/// </summary>
	protected const int CASH_ITEM_COUNT = 3;
	//-------------------------------------------------------------------------------
	protected static IAPAdaptor	_instance;
	protected IAPModuleType		_iapModuleType;
	protected IAPCurrencyType	_iapCurrencyType;
	protected IAPListener		_listener;
	protected bool				_isInit;
	
	//-------------------------------------------------------------------------------
	protected IAPAdaptor() 
	{
	}
	
	//-------------------------------------------------------------------------------
	public static IAPAdaptor instance
	{
		get
		{
			// The shown code never clears _instance, so creation happens once per run.
			if( _instance == null ) 
			{
				CreateSingleInstance();
			}
			return _instance;
		}
	}

	//-------------------------------------------------------------------------------
	public IAPModuleType iapModuleType
	{
		get { return _iapModuleType; }
	}
	
	//-------------------------------------------------------------------------------
	public IAPCurrencyType iapCurrencyType
	{
		get { return _iapCurrencyType; }
	}
	
	//-------------------------------------------------------------------------------
	public IAPListener listener
	{
		get { return _listener; }
	}
	
	//-------------------------------------------------------------------------------
	public static void CreateSingleInstance()
	{
		if( _instance == null ) 
		{
			switch( BuildSetting.IAP_MODULE_TYPE )
			{
			case IAPModuleType.Nstore:	NstoreIAPAdaptor.CreateSingleInstance();	break;
			case IAPModuleType.Olleh:	OllehIAPAdaptor.CreateSingleInstance();		break;
			case IAPModuleType.Tstore:	TstoreIAPAdaptor.CreateSingleInstance();	break;
			case IAPModuleType.Uplus:	UplusIAPAdaptor.CreateSingleInstance();		break;
			case IAPModuleType.None:	NoIAPAdaptor.CreateSingleInstance();		break;
			// Any module type not listed above falls back to GoogleIAPAdaptor.
			default:					GoogleIAPAdaptor.CreateSingleInstance();	break;
			}
		}
	}

	//-------------------------------------------------------------------------------
	public virtual void ReleaseSelf()
	{
		// Drops only the listener reference; _instance stays set.
		_listener = null;
	}

	//-------------------------------------------------------------------------------
	public virtual void Init()
	{
	}
	
	//-------------------------------------------------------------------------------
	public virtual void PurchaseProduct(CashItemType type)
	{
	}
	
	//-------------------------------------------------------------------------------
	public virtual bool RestorePurchase()
	{
		// Default for adaptors that do not override it: reports that no restore was started.
		return false;
	}
}
