using UnityEngine;

/// <summary>
/// Receives the Tapjoy plug-in's messages (sent to this GameObject by name) and raises the
/// AdListener events.
/// </summary>
public class TapjoyAdListener : AdListener
{
	#region unity
	// Native messages find the listener by name, so it is kept across scene loads.
	void Awake()
	{
		DontDestroyOnLoad( gameObject );
	}
	#endregion

	#region plug-in messages
	void TapjoyConnectSuccess( string message )
	{
		if( onConnect != null )
		{
			onConnect();
		}
	}

	void TapjoyConnectFail( string message )
	{
		if( onFailToConnect != null )
		{
			onFailToConnect();
		}
	}

	void TapPointsLoaded( string message )
	{
		if( onLoadPoint != null )
		{
			onLoadPoint();
		}
	}

	void TapPointsLoadedError( string message )
	{
		if( onFailToLoadPoint != null )
		{
			onFailToLoadPoint();
		}
	}

	void TapPointsSpent( string message )
	{
		if( onSpendPoint != null )
		{
			onSpendPoint();
		}
	}

	void TapPointsSpendError( string message )
	{
		if( onFailToSpendPoint != null )
		{
			onFailToSpendPoint();
		}
	}
	#endregion
}
