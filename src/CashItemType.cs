/// <summary>
/// Cash item kinds: None and three Sefirah items.
/// </summary>
public enum CashItemType
{
	None,
	Sefirah500,
	Sefirah1100,
	Sefirah1700,
}
