using UnityEngine;

/// <summary>
/// Tapjoy implementation. It connects once at Init and loads the point balance after a successful
/// connect.
/// </summary>
public sealed class TapjoyAdAdaptor : AdAdaptor
{
	private const string _nonRewardedId = "";
	/// <summary>
	/// インスタンス
	/// </summary>
	private static TapjoyAdAdaptor _instance = null;
	/// <summary>
	/// 受け取りリスナー
	/// </summary>
	private TapjoyAdListener _eventListener = null;

	#region properties
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	static public TapjoyAdAdaptor instance
	{
		get
		{
			if( _instance == null )
			{
				TapjoyAdAdaptor.CreateSingleInstance();
			}

			return _instance;
		}
	}
	#endregion

	#region static method
	/// <summary>
	/// Creates the single instance.
	/// </summary>
	public static void CreateSingleInstance()
	{
		if( _instance == null )
		{
			_instance = new TapjoyAdAdaptor();
		}
	}
	#endregion

	#region public method
	/// <summary>
	/// The listener GameObject and the connect handlers exist before Init, so the connect result is
	/// not missed.
	/// </summary>
	private TapjoyAdAdaptor()
	{
		_moduleType = AdModuleType.Tapjoy;

		// リスナー取得 and コールバック用リスナー作成
		var adObject = new GameObject( "TapjoyAdListener", typeof( TapjoyAdListener ) );
		_listener = adObject.GetComponent<AdListener>();
		_eventListener = adObject.GetComponent<TapjoyAdListener>();

		//イベント処理の割り当て
		_eventListener.onConnect += OnConnect;
		_eventListener.onFailToConnect += OnFailToConnect;
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		// Init runs its body once. Since it is the only caller of ConnectToServer, a failed
		// connect is not retried here.
		if( !_isInit )
		{
			_isInit = true;

			//Ad
			TapjoyPlugin.EnableLogging( false );
			// The handler name is the listener's type name, and the constructor gives the
			// GameObject the same text, TapjoyAdListener, when the type has no namespace. Renaming
			// one without the other breaks the match.
			TapjoyPlugin.SetCallbackHandler( _eventListener.GetType().ToString() );

			//サーバーへ接続
			ConnectToServer();
		}
	}

	/// <summary>
	/// Releases the self.
	/// </summary>
	public override void ReleaseSelf()
	{
		base.ReleaseSelf();
		_eventListener = null;
	}

	#region ad method
	/// <summary>
	/// サーバーと通信して接続を試みる
	/// </summary>
	private void ConnectToServer()
	{
		if( _isConnected )
		{
			return;
		}
		
		// アプリケーションプラットフォーム毎の設定
		switch( Application.platform )
		{
			// iPhone Player
			case RuntimePlatform.IPhonePlayer:
				TapjoyPlugin.RequestTapjoyConnect( "YOUR_TAPJOY_IOS_APP_ID", "YOUR_TAPJOY_IOS_SECRET_KEY" );
				break;

			// Android Player 
			case RuntimePlatform.Android:
				TapjoyPlugin.RequestTapjoyConnect( "YOUR_TAPJOY_ANDROID_APP_ID", "YOUR_TAPJOY_ANDROID_SECRET_KEY" );
				break;	
		}
	}

	/// <summary>
	/// ディスプレイ型の広告を更新する
	/// </summary>
	public override void RefreshBannerAd()
	{
		TapjoyPlugin.GetDisplayAd();
	}

	/// <summary>
	/// currencyID指定でディスプレイ型の広告を更新する
	/// </summary>
	/// <param name="currencyID"></param>
	public override void RefreshBannerAd( string currencyID )
	{
		TapjoyPlugin.GetDisplayAdWithCurrencyID( currencyID );
	}

	/// <summary>
	/// 広告を更新する。非リワード広告なら非リワード広告IDを使用して広告を更新する
	/// </summary>
	/// <param name="isNonRewarded"></param>
	public override void RefreshBannerAd( bool isNonRewarded )
	{
		// The non-rewarded path goes through the currency-ID overload; the rewarded path uses the
		// plain request.
		if( isNonRewarded )
		{
			RefreshBannerAd( string.Empty );
		}
		else
		{
			RefreshBannerAd();
		}
	}

	/// <summary>
	/// バナーを表示する
	/// </summary>
	public override void ShowBannerAd()
	{
		TapjoyPlugin.ShowDisplayAd();
	}

	/// <summary>
	/// バナーを非表示する
	/// </summary>
	public override void HideBannerAd()
	{
		TapjoyPlugin.HideDisplayAd();
	}

	/// <summary>
	/// 表示座標を適用する
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	public override void SetBannerAdPosition( float x, float y )
	{
		// The cast truncates toward zero: 12.7 becomes 12 and -0.5 becomes 0. The AdPosition
		// overload is not overridden, so it does nothing for Tapjoy.
		TapjoyPlugin.MoveDisplayAd( ( int )x, ( int )y );
	}

	/// <summary>
	/// リワード広告のページを開く
	/// </summary>
	public override void OpenAdSite()
	{
		TapjoyPlugin.ShowOffers();
	}

	/// <summary>
	/// ポイント対象を落としてくる
	/// </summary>
	public override void LoadPoint()
	{
		// Requests the balance from the server; GetTotalPoint returns the value the plugin holds.
		TapjoyPlugin.GetTapPoints();
	}

	/// <summary>
	/// ポイント数を問い合わせる
	/// </summary>
	/// <returns></returns>
	public override int GetTotalPoint()
	{
		return TapjoyPlugin.QueryTapPoints();
	}

	/// <summary>
	/// point分消費する
	/// </summary>
	/// <param name="point"></param>
	public override void SpendPoint( int point )
	{
		TapjoyPlugin.SpendTapPoints( point );
	}

	/// <summary>
	/// point分加算する
	/// </summary>
	/// <param name="point"></param>
	public override void AwardPoint( int point )
	{
		TapjoyPlugin.AwardTapPoints( point );
	}

	#endregion
	#endregion
	#region private method

	#region events
	/// <summary>
	/// サーバーへの接続成功
	/// </summary>
	private void OnConnect()
	{
		_isConnected = true;
		// Both handlers are removed so that a later connect event cannot reload points again.
		_eventListener.onConnect -= OnConnect;
		_eventListener.onFailToConnect -= OnFailToConnect;

		//ポイント情報の取得
		LoadPoint();
	}

	/// <summary>
	/// サーバーへの接続失敗
	/// </summary>
	private void OnFailToConnect()
	{
		// The handlers stay subscribed, so a later success event would still mark the adaptor
		// connected and load points.
		_isConnected = false;
	}

	#endregion

	#endregion
}
