/*
 * A component that carries the four purchase outcome callbacks a caller registers before buying or
 * restoring. The adaptors invoke them once a store reports back.
 */
using UnityEngine;

public abstract class IAPListener : MonoBehaviour
{
	//-------------------------------------------------------------------------------
	protected event System.Action	_onPurchase;
	protected event System.Action	_onFailToPurchase;
	protected event System.Action	_onCancelToPurchase;
	protected event System.Action	_onRestorePurchase;
	
	//-------------------------------------------------------------------------------
	protected IAPListener()
	{
	}
	
	//-------------------------------------------------------------------------------
	public System.Action onPurchase
	{
		// Assigning through these properties replaces every handler already attached instead of
		// adding one, so only the last assigned callback runs.
		set { _onPurchase = value; }
		get { return _onPurchase; }
	}
	
	//-------------------------------------------------------------------------------
	public System.Action onFailToPurchase
	{
		set { _onFailToPurchase = value; }
		get { return _onFailToPurchase; }
	}
	
	//-------------------------------------------------------------------------------
	public System.Action onCancelToPurchase
	{
		set { _onCancelToPurchase = value; }
		get { return _onCancelToPurchase; }
	}
	
	//-------------------------------------------------------------------------------
	public System.Action onRestorePurchase
	{
		set { _onRestorePurchase = value; }
		get { return _onRestorePurchase; }
	}
	//-------------------------------------------------------------------------------
	public virtual void ReleaseSelf()
	{
	}
}
