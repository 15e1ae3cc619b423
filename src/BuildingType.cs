/// <summary>
/// The Street and six buildings, numbered 0 to 6 in this order.
/// </summary>
public enum BuildingType
{
	Street,
	Barrack,
	Forge,
	HallOfFame,
	Pub,
	BlackMarket,
	Gate,
}
