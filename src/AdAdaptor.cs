using UnityEngine;

/// <summary>
/// Every virtual method here does nothing by default, so a network that does not override one
/// silently ignores the call.
/// </summary>
public abstract class AdAdaptor
{
	protected bool _isConnected = false;
	protected bool _isInit = false;
	protected AdModuleType _moduleType = AdModuleType.None;
	protected AdListener _listener = null;

	#region properties
	/// <summary>
	/// 서버 접속 성공여부
	/// </summary>
	public bool isConnected
	{
		get
		{
			return _isConnected;
		}
	}

	/// <summary>
	/// AdNetwork 모듈타입
	/// </summary>
	public AdModuleType moduleType
	{
		get
		{
			return _moduleType;
		}
	}

	/// <summary>
	/// 광고 이벤트 리스너
	/// </summary>
	public AdListener listener
	{
		get
		{
			return _listener;
		}
	}

	#endregion

	#region public methods
	protected AdAdaptor()
	{
	}

	/// <summary>
	/// Subclasses guard with _isInit so repeated calls connect only once.
	/// </summary>
	public virtual void Init()
	{
	}

	/// <summary>
	/// Only drops the listener reference; the connected and init flags keep their values.
	/// </summary>
	public virtual void ReleaseSelf()
	{
		_listener = null;
	}

	public virtual void RefreshBannerAd()
	{
	}

	public virtual void RefreshBannerAd( string currencyID )
	{
	}

	public virtual void RefreshBannerAd( bool isNonRewarded )
	{
	}

	public virtual void ShowBannerAd()
	{
	}

	public virtual void HideBannerAd()
	{
	}

	public virtual void SetBannerAdPosition( AdPosition position )
	{
	}

	public virtual void SetBannerAdPosition( float x, float y )
	{
	}

	/// <summary>
	/// Opens the ad site. FullScreenAd, OfferWall Ad ...
	/// </summary>
	public virtual void OpenAdSite()
	{
	}

	/// <summary>
	/// Loads the point.
	/// </summary>
	public virtual void LoadPoint()
	{
	}

	/// <summary>
	/// Queries the tap points.
	/// 송금 가능한 포인트를 리턴
	/// </summary>
	/// <returns>The tap points.</returns>
	public virtual int GetTotalPoint()
	{
		// -1 is the "no balance available" value, and AdProxy.GetTotalPoint returns the same -1
		// when no adaptor serves the scene.
		return -1;
	}

	/// <summary>
	/// Spends the tap points.
	/// </summary>
	/// <param name="point">Point.</param>
	public virtual void SpendPoint( int point )
	{
	}

	/// <summary>
	/// Awards the tap points.
	/// </summary>
	/// <param name="point">Point.</param>
	public virtual void AwardPoint( int point )
	{
	}
	#endregion
}
