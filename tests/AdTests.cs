/*
 * Each test resets the engine with TestHost.Fresh, sometimes on a chosen platform, and drives ad
 * calls through AdProxy.instance. It then steps EngineHost.RunFrames so that answers which come
 * back over later frames can arrive before the asserts. The checks read static members of the
 * plugin classes, such as AdMobPlugin.bannerLoadCount or TapjoyPlugin.isBannerShown, and
 * GameManager fields. A point request counts as finished once isSpendingAdPoint is back to false.
 */
using UnityEngine;
using Xunit;

// Ads as the game calls them through AdProxy: the start, banners, and the ad-point chain that
// GameManager runs.
public class AdTests
{
	// The game's start (GameManager starts the ads); frames let the connect and its load answer.
	private static GameManager Started(RuntimePlatform platform = RuntimePlatform.Android)
	{
		TestHost.Fresh(platform);
		return TownScene.StartGame();
	}

	[Fact]
	public void StartConnectsTapjoyOnceAndTheConnectLoadsThePoints()
	{
		TestHost.Fresh();
		int connects = 0, loads = 0;
		// The handlers are attached before anything starts the ads, so the one connect and the one
		// load it triggers are both counted.
		AdListener tapjoy = TapjoyAdAdaptor.instance.listener;
		tapjoy.onConnect += () => connects++;
		tapjoy.onLoadPoint += () => loads++;

		GameManager manager = GameManager.instance;
		EngineHost.RunFrames(3);
		// GameManager has had three frames to start the ads, so this extra Init must not connect
		// again, as the count of one checks.
		AdProxy.instance.Init();
		EngineHost.RunFrames(3);

		Assert.True(TapjoyAdAdaptor.instance.isConnected);
		Assert.Equal(1, connects);
		Assert.Equal(1, loads);
		Assert.Equal("YOUR_ADMOB_PUBLISHER_ID", AdMobPlugin.publisherId);
	}

	[Fact]
	public void OnAPlatformTapjoyDoesNotServeNothingConnectsAndALoadFailsAndEndsTheRequest()
	{
		// On WindowsPlayer neither the plugin nor the adaptor reports a connection, yet a load
		// must still clear the request flag within two frames.
		GameManager manager = Started(RuntimePlatform.WindowsPlayer);
		Assert.False(TapjoyPlugin.isConnected);
		Assert.False(TapjoyAdAdaptor.instance.isConnected);

		// The flag is raised by hand to mark a request in progress, and the test only checks that
		// the failing chain lowers it.
		manager.isSpendingAdPoint = true;
		AdProxy.instance.LoadPoint(SceneTypeForAd.TownStreet);
		EngineHost.RunFrames(2);

		Assert.False(manager.isSpendingAdPoint);
	}

	[Fact]
	public void BannersReachAdMobForMainAndLoadingTapjoyForTheTownAndNothingForNone()
	{
		TestHost.Fresh();
		AdProxy ads = AdProxy.instance;
		ads.Init();

		// Main and Loading go to AdMob: one refresh is one banner load, a show sets it shown, and
		// RIGHT_TOP becomes TopRight.
		ads.RefreshBannerAd(SceneTypeForAd.Main);
		ads.ShowBannerAd(SceneTypeForAd.Loading);
		ads.SetBannerAdPosition(SceneTypeForAd.Main, AdPosition.RIGHT_TOP);
		Assert.Equal(1, AdMobPlugin.bannerLoadCount);
		Assert.True(AdMobPlugin.isBannerShown);
		Assert.Equal(AdMobBannerPosition.TopRight, AdMobPlugin.bannerPosition);
		// The Tapjoy banner is left untouched by those scenes, so its currency id is still null.
		Assert.Null(TapjoyPlugin.bannerCurrencyId);
		ads.HideBannerAd(SceneTypeForAd.Loading);
		Assert.False(AdMobPlugin.isBannerShown);

		ads.RefreshBannerAd(SceneTypeForAd.TownStreet);
		ads.ShowBannerAd(SceneTypeForAd.BlackMarket);
		// The float coordinates reach Tapjoy truncated, not rounded: 12.7 becomes 12 and 40.0
		// becomes 40.
		ads.SetBannerAdPosition(SceneTypeForAd.TownStreet, 12.7f, 40.0f);
		// BlackMarket also goes to Tapjoy, so AdMob keeps TopRight and stays hidden.
		ads.SetBannerAdPosition(SceneTypeForAd.BlackMarket, AdPosition.LEFT_BOTTOM);
		Assert.Equal(string.Empty, TapjoyPlugin.bannerCurrencyId);
		Assert.True(TapjoyPlugin.isBannerShown);
		Assert.Equal(12, TapjoyPlugin.bannerX);
		Assert.Equal(40, TapjoyPlugin.bannerY);
		Assert.Equal(AdMobBannerPosition.TopRight, AdMobPlugin.bannerPosition);
		Assert.False(AdMobPlugin.isBannerShown);
		ads.HideBannerAd(SceneTypeForAd.TownStreet);
		Assert.False(TapjoyPlugin.isBannerShown);

		// SceneTypeForAd.None has no ad, and every banner call for it is ignored: the load count
		// stays at 1 and nothing is shown.
		Assert.False(ads.IsAdAvailable(SceneTypeForAd.None));
		ads.RefreshBannerAd(SceneTypeForAd.None);
		ads.ShowBannerAd(SceneTypeForAd.None);
		Assert.Equal(1, AdMobPlugin.bannerLoadCount);
		Assert.False(AdMobPlugin.isBannerShown);
		Assert.False(TapjoyPlugin.isBannerShown);
	}

	[Fact]
	public void AwardedPointsAreLoadedAndSpentIntoThePaidCurrency()
	{
		GameManager manager = Started();
		// The paid balance is read first so the check is relative: a balance of 100 becomes 130
		// after the 30 points are spent.
		int paid = manager.commonSaveData._ownSefirahs;
		AdProxy.instance.AwardPoint(SceneTypeForAd.TownStreet, 30);

		// The town scene asks for the points as it starts.
		TownScene.Build();
		EngineHost.RunFrames(5);

		Assert.Equal(30, manager.spendedPoint);
		Assert.Equal(0, AdProxy.instance.GetTotalPoint(SceneTypeForAd.TownStreet));
		Assert.Equal(paid + 30, manager.commonSaveData._ownSefirahs);
		Assert.False(manager.isSpendingAdPoint);
	}

	[Fact]
	public void WithNoPointsTheRequestJustEnds()
	{
		GameManager manager = Started();
		int spends = 0;
		// With a zero balance the chain must end the request without ever calling spend, as the
		// zero count of onSpendPoint checks.
		TapjoyAdAdaptor.instance.listener.onSpendPoint += () => spends++;

		manager.isSpendingAdPoint = true;
		manager.sceneForAd = SceneTypeForAd.TownStreet;
		AdProxy.instance.LoadPoint(SceneTypeForAd.TownStreet);
		EngineHost.RunFrames(3);

		Assert.False(manager.isSpendingAdPoint);
		Assert.Equal(0, spends);
	}

	[Fact]
	public void ASpendOverTheBalanceFailsAndEndsTheRequest()
	{
		GameManager manager = Started();
		AdProxy.instance.AwardPoint(SceneTypeForAd.TownStreet, 10);

		manager.isSpendingAdPoint = true;
		// Spending 11 of a balance of 10 fails, so the balance stays at 10 and the request still
		// ends.
		AdProxy.instance.SpendPoint(SceneTypeForAd.TownStreet, 11);
		EngineHost.RunFrames(2);

		Assert.False(manager.isSpendingAdPoint);
		Assert.Equal(10, AdProxy.instance.GetTotalPoint(SceneTypeForAd.TownStreet));
	}

	[Fact]
	public void OpenAdSiteInTheBlackMarketOpensTapjoysOfferWall()
	{
		TestHost.Fresh();
		// No offer wall opens for None; only BlackMarket opens Tapjoy's.
		AdProxy.instance.OpenAdSite(SceneTypeForAd.None);
		Assert.False(TapjoyPlugin.isOfferWallShown);

		AdProxy.instance.OpenAdSite(SceneTypeForAd.BlackMarket);
		Assert.True(TapjoyPlugin.isOfferWallShown);
	}
}
