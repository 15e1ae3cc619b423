// Stand-in of the AdMob banner plug-in: holds the banner's state (started, loaded, shown, where);
// draws no ad.
using UnityEngine;

// Where the banner sits on the screen.
public enum AdMobBannerPosition
{
	BottomLeft,
	BottomCenter,
	BottomRight,
	TopLeft,
	TopCenter,
	TopRight,
}

public static class AdMobPlugin
{
	private static string _publisherId = null;
	private static int _bannerLoadCount = 0;
	private static bool _isBannerShown = false;
	private static AdMobBannerPosition _bannerPosition = AdMobBannerPosition.BottomCenter;

	static AdMobPlugin()
	{
		EngineHost.onReset += () =>
		{
			_publisherId = null;
			_bannerLoadCount = 0;
			_isBannerShown = false;
			_bannerPosition = AdMobBannerPosition.BottomCenter;
		};
	}

	#region state
	// Null until Init.
	public static string publisherId
	{
		get { return _publisherId; }
	}

	public static int bannerLoadCount
	{
		get { return _bannerLoadCount; }
	}

	public static bool isBannerShown
	{
		get { return _isBannerShown; }
	}

	public static AdMobBannerPosition bannerPosition
	{
		get { return _bannerPosition; }
	}
	#endregion

	#region plug-in
	public static void Init(string publisherId)
	{
		_publisherId = publisherId;
	}

	public static void LoadBanner()
	{
		// Only counts the call and sends no ad request, whereas the AdMob plug-in loads a banner
		// ad.
		_bannerLoadCount++;
	}

	public static void ShowBanner()
	{
		_isBannerShown = true;
	}

	public static void HideBanner()
	{
		_isBannerShown = false;
	}

	public static void SetBannerPosition(AdMobBannerPosition position)
	{
		_bannerPosition = position;
	}
	#endregion
}
