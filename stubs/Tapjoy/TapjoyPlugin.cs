// Stand-in of the Tapjoy ad plug-in.
public static class TapjoyPlugin
{
	public static void EnableLogging(bool enable) { throw new System.NotImplementedException("issue 5"); }
	public static void SetCallbackHandler(string handlerName) { throw new System.NotImplementedException("issue 5"); }
	public static void RequestTapjoyConnect(string appId, string secretKey) { throw new System.NotImplementedException("issue 5"); }
	public static void GetDisplayAd() { throw new System.NotImplementedException("issue 5"); }
	public static void GetDisplayAdWithCurrencyID(string currencyId) { throw new System.NotImplementedException("issue 5"); }
	public static void ShowDisplayAd() { throw new System.NotImplementedException("issue 5"); }
	public static void HideDisplayAd() { throw new System.NotImplementedException("issue 5"); }
	public static void MoveDisplayAd(int x, int y) { throw new System.NotImplementedException("issue 5"); }
	public static void ShowOffers() { throw new System.NotImplementedException("issue 5"); }
	public static void GetTapPoints() { throw new System.NotImplementedException("issue 5"); }
	public static int QueryTapPoints() { throw new System.NotImplementedException("issue 5"); }
	public static void SpendTapPoints(int points) { throw new System.NotImplementedException("issue 5"); }
	public static void AwardTapPoints(int points) { throw new System.NotImplementedException("issue 5"); }
}
