// Stand-in of the Tapjoy ad plug-in: connects on request, holds the point balance (0 at the start,
// moved only by spend and award) and answers by native messages to the handler on a later frame.
using UnityEngine;

public static class TapjoyPlugin
{
	private static string _handlerName = null;
	private static bool _isConnected = false;
	private static int _points = 0;
	private static string _bannerCurrencyId = null;
	private static bool _isBannerShown = false;
	private static int _bannerX = 0;
	private static int _bannerY = 0;
	private static bool _isOfferWallShown = false;

	static TapjoyPlugin()
	{
		EngineHost.onReset += () =>
		{
			_handlerName = null;
			_isConnected = false;
			_points = 0;
			_bannerCurrencyId = null;
			_isBannerShown = false;
			_bannerX = _bannerY = 0;
			_isOfferWallShown = false;
		};
	}

	#region state
	public static bool isConnected
	{
		get { return _isConnected; }
	}

	// The currency id of the last banner request; null = none requested.
	public static string bannerCurrencyId
	{
		get { return _bannerCurrencyId; }
	}

	public static bool isBannerShown
	{
		get { return _isBannerShown; }
	}

	public static int bannerX
	{
		get { return _bannerX; }
	}

	public static int bannerY
	{
		get { return _bannerY; }
	}

	public static bool isOfferWallShown
	{
		get { return _isOfferWallShown; }
	}
	#endregion

	#region plug-in
	// The stand-in writes no log.
	public static void EnableLogging(bool enable)
	{
	}

	public static void SetCallbackHandler(string handlerName)
	{
		_handlerName = handlerName;
	}

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		_isConnected = true;
		Reply("TapjoyConnectSuccess", string.Empty);
	}

	public static void GetDisplayAd()
	{
		GetDisplayAdWithCurrencyID(string.Empty);
	}

	public static void GetDisplayAdWithCurrencyID(string currencyId)
	{
		_bannerCurrencyId = currencyId;
	}

	public static void ShowDisplayAd()
	{
		_isBannerShown = true;
	}

	public static void HideDisplayAd()
	{
		_isBannerShown = false;
	}

	public static void MoveDisplayAd(int x, int y)
	{
		_bannerX = x;
		_bannerY = y;
	}

	public static void ShowOffers()
	{
		_isOfferWallShown = true;
	}

	// The points come back only once connected; before that the answer is an error.
	public static void GetTapPoints()
	{
		if(_isConnected)
		{
			Reply("TapPointsLoaded", _points.ToString());
		}
		else
		{
			Reply("TapPointsLoadedError", "not connected");
		}
	}

	public static int QueryTapPoints()
	{
		return _points;
	}

	public static void SpendTapPoints(int points)
	{
		if(!_isConnected || points > _points)
		{
			Reply("TapPointsSpendError", "balance too low");
			return;
		}
		_points -= points;
		Reply("TapPointsSpent", _points.ToString());
	}

	public static void AwardTapPoints(int points)
	{
		_points += points;
	}
	#endregion

	private static void Reply(string method, string message)
	{
		EngineHost.UnitySendMessage(_handlerName, method, message);
	}
}
