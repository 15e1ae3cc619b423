/// <summary>
/// Scene kinds used for ads, with None first.
/// </summary>
public enum SceneTypeForAd
{
	None,
	Main,
	Loading,
	TownStreet,
	BlackMarket,
}
