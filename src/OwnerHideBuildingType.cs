/// <summary>
/// Buildings whose owner can be away; Program parses away= names against these.
/// </summary>
public enum OwnerHideBuildingType
{
	Forge,
	Pub,
	HallOfFame,
	BlackMarket,
}
