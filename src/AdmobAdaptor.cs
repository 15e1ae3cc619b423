using UnityEngine;

/// <summary>
/// AdMob implementation, for the Main and Loading scenes: banners only, no points.
/// </summary>
public sealed class AdmobAdaptor : AdAdaptor
{
	private static AdmobAdaptor _instance = null;

	#region properties
	static public AdmobAdaptor instance
	{
		get
		{
			if( _instance == null )
			{
				AdmobAdaptor.CreateSingleInstance();
			}

			return _instance;
		}
	}
	#endregion

	#region static method
	public static void CreateSingleInstance()
	{
		if( _instance == null )
		{
			_instance = new AdmobAdaptor();
		}
	}
	#endregion

	#region public method
	/// <summary>
	/// The listener lives on its own GameObject, kept across scene loads, so AdProxy lists it.
	/// </summary>
	private AdmobAdaptor()
	{
		_moduleType = AdModuleType.Admob;

		var adObject = new GameObject( "AdmobAdListener", typeof( AdListener ) );
		Object.DontDestroyOnLoad( adObject );
		_listener = adObject.GetComponent<AdListener>();
	}

	public override void Init()
	{
		if( !_isInit )
		{
			_isInit = true;
			AdMobPlugin.Init( "YOUR_ADMOB_PUBLISHER_ID" );
		}
	}

	/// <summary>
	/// AdMob banners are never rewarded, so the flag changes nothing.
	/// </summary>
	public override void RefreshBannerAd( bool isNonRewarded )
	{
		AdMobPlugin.LoadBanner();
	}

	public override void ShowBannerAd()
	{
		AdMobPlugin.ShowBanner();
	}

	public override void HideBannerAd()
	{
		AdMobPlugin.HideBanner();
	}

	/// <summary>
	/// AdPosition and the plug-in's positions list the six places in the same order.
	/// </summary>
	public override void SetBannerAdPosition( AdPosition position )
	{
		AdMobPlugin.SetBannerPosition( ( AdMobBannerPosition )position );
	}
	#endregion
}
