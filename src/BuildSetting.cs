/// <summary>
/// What this build uses: the ad networks, the store licence check and the in-app purchase store.
/// </summary>
public static class BuildSetting
{
	public const bool USE_AD_TAPJOY = true;
	public const bool USE_AD_ADMOB = true;

	// The store's licence check stays in force.
	public const bool CHECK_ARM = true;

	// The store this build sells through; IAPAdaptor starts its adaptor.
	public const IAPModuleType IAP_MODULE_TYPE = IAPModuleType.Google;
}
