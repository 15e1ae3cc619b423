/*
 * Routes ad requests from game scenes to an ad network adaptor through a lazily created singleton.
 * The constructor picks up the Tapjoy and AdMob adaptor singletons only when their BuildSetting
 * flags are on, and collects their listeners. Init must then be called to start each adaptor that
 * was created. Each public operation asks SelectAdAdaptor for the scene's adaptor and does nothing
 * when there is none.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// None is -1, so implicit numbering gives Tapjoy 0 and Admob 1; reordering members changes these
/// values.
/// </summary>
public enum AdModuleType
{
	None = -1,

	Tapjoy,

	Admob,
}

public enum AdPosition
{
	NONE = -1,

	/// <summary>
	/// Implicit numbering gives the bottom positions 0 to 2 and the top positions 3 to 5.
	/// </summary>
	LEFT_BOTTOM,
	CENTER_BOTTOM,
	RIGHT_BOTTOM,

	LEFT_TOP,
	CENTER_TOP,
	RIGHT_TOP,
}


public sealed class AdProxy
{
	private static AdProxy _instance = null;

	//Tapjoyのアダプター
	private TapjoyAdAdaptor _tapjoyAd = null;
	//受け取りリスナー
	private List<AdListener> _listeners = null;

	/// <summary>
	/// Stays null unless BuildSetting.USE_AD_ADMOB was on when the proxy was built, and is nulled
	/// again by ReleaseSelf.
	/// </summary>
	private AdmobAdaptor _admobAd = null;

	#region properties
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	static public AdProxy instance
	{
		get
		{
			if( _instance == null )
			{
				// The first read builds the proxy, which also creates the enabled adaptors; the
				// Tapjoy adaptor creates its listener GameObject in its constructor.
				CreateSingleInstance();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Gets the ad listeners.
	/// </summary>
	/// <value>The ad listeners.</value>
	public List<AdListener> listeners
	{
		get
		{
			return _listeners;
		}
	}


	#endregion


	#region public static method

	/// <summary>
	/// Creates the single instance.
	/// </summary>
	public static void CreateSingleInstance() 
	{
		if( _instance == null )
		{
			_instance = new AdProxy();
		}
	}

	#endregion

	#region public methos I/O
	private AdProxy()
	{
		// The list is created before the adaptors so each enabled adaptor's listener can be
		// appended, Tapjoy first and then AdMob.
		_listeners = new List<AdListener>();

		// tapjoy
		if( BuildSetting.USE_AD_TAPJOY )
		{
			_tapjoyAd = TapjoyAdAdaptor.instance;

			if( ( _tapjoyAd != null ) && ( _tapjoyAd.listener != null ) )
			{
				_listeners.Add( _tapjoyAd.listener );
			}
		}

		// admob
		if( BuildSetting.USE_AD_ADMOB )
		{
			_admobAd = AdmobAdaptor.instance;

			if( ( _admobAd != null ) && ( _admobAd.listener != null ) )
			{
				_listeners.Add( _admobAd.listener );
			}
		}
	}

	/// <summary>
	/// Tapjoy's Init is guarded by its _isInit flag, so calling this again does not reconnect that
	/// adaptor.
	/// </summary>
	public void Init()
	{
		// tapjoy
		if( _tapjoyAd != null )
		{
			_tapjoyAd.Init();
		}

		// admob
		if( _admobAd != null )
		{
			_admobAd.Init();
		}
	}

	/// <summary>
	/// Releases the self.
	/// </summary>
	public void ReleaseSelf()
	{
		// Afterwards the listeners property returns null, but _instance is kept, so instance
		// returns this emptied proxy and routed calls do nothing.
		if( _listeners != null )
		{
			_listeners.Clear();
			_listeners = null;
		}

		//Tapjoy
		if( _tapjoyAd != null )
		{
			_tapjoyAd.ReleaseSelf();
			_tapjoyAd = null;
		}

		// admob
		if( _admobAd != null )
		{
			_admobAd.ReleaseSelf();
			_admobAd = null;
		}
	}

	/// <summary>
	/// Only checks that the scene maps to a created adaptor, not that it has connected.
	/// </summary>
	public bool IsAdAvailable( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor == null )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// シーン識別子を元に使用するアダプタを決定
	/// </summary>
	/// <param name="sceneType"></param>
	/// <returns></returns>
	private AdAdaptor SelectAdAdaptor( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = null;
		// Main and Loading map to AdMob, TownStreet and BlackMarket to Tapjoy; any other scene
		// yields null, as does BlackMarket when USE_AD_TAPJOY was off.
		switch( sceneType )
		{
			case SceneTypeForAd.Main:
			case SceneTypeForAd.Loading:
				adaptor = _admobAd;
				break;
				
			case SceneTypeForAd.TownStreet:
			case SceneTypeForAd.BlackMarket:
				adaptor = _tapjoyAd;
				break;
		}
		return adaptor;
	}

	/// <summary>
	/// シーン毎の設定に応じてバナーを更新する
	/// </summary>
	/// <param name="sceneType"></param>
	public void RefreshBannerAd( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		// Always true, so the bool overload runs; for Tapjoy that refreshes with an empty currency
		// ID.
		bool isNonRewarded = true;
		if( adaptor != null )
		{
			adaptor.RefreshBannerAd( isNonRewarded );
		}
	}

	/// <summary>
	/// シーン毎の設定に応じてバナーを表示する
	/// </summary>
	/// <param name="sceneType"></param>
	public void ShowBannerAd( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.ShowBannerAd();
		}
	}

	/// <summary>
	/// シーン毎の設定に応じてバナーを非表示にする
	/// </summary>
	/// <param name="sceneType"></param>
	public void HideBannerAd( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.HideBannerAd();
		}
	}

	/// <summary>
	/// シーン毎の設定に応じて座標を適用する
	/// </summary>
	/// <param name="sceneType"></param>
	public void SetBannerAdPosition( SceneTypeForAd sceneType, AdPosition position )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			// Tapjoy overrides only the coordinate overload, so for Tapjoy scenes this reaches the
			// empty base method.
			adaptor.SetBannerAdPosition( position );
		}
	}

	/// <summary>
	/// シーン毎の設定に応じて座標を適用する
	/// </summary>
	/// <param name="sceneType"></param>
	public void SetBannerAdPosition( SceneTypeForAd sceneType, float x, float y )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.SetBannerAdPosition( x, y );
		}
	}

	/// <summary>
	/// シーン毎の設定に応じてリワード広告ページを表示する
	/// </summary>
	/// <param name="sceneType"></param>
	public void OpenAdSite( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.OpenAdSite();
		}
	}

	/// <summary>
	/// シーン毎の設定に応じてリワード広告ポイントを取得する
	/// </summary>
	public void LoadPoint( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.LoadPoint();
		}
	}

	/// <summary>
	/// シーン毎の設定に応じてポイント量を問い合わせる
	/// </summary>
	/// <returns></returns>
	public int GetTotalPoint( SceneTypeForAd sceneType )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		// -1 means no adaptor, matching the base adaptor's default result.
		int value = -1;
		if( adaptor != null )
		{
			value = adaptor.GetTotalPoint();
		}
		return value;
	}

	/// <summary>
	/// シーン毎の設定に応じてpoint分消費する
	/// </summary>
	/// <param name="point"></param>
	public void SpendPoint( SceneTypeForAd sceneType, int point )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.SpendPoint( point );
		}
	}

	/// <summary>
	/// シーン毎の設定に応じてpoint分加算する
	/// </summary>
	/// <param name="point"></param>
	public void AwardPoint( SceneTypeForAd sceneType, int point )
	{
		AdAdaptor adaptor = SelectAdAdaptor( sceneType );
		if( adaptor != null )
		{
			adaptor.AwardPoint( point );
		}
	}

	#endregion
}
