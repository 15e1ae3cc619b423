/// <summary>
/// BuildingType's buildings without Street and Gate, numbered 0 to 4.
/// </summary>
public enum EventBuildings
{
	Barrack,
	Forge,
	HallOfFame,
	Pub,
	BlackMarket,
}
