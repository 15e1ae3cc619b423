/// <summary>
/// Cash item categories; only None is declared.
/// </summary>
public enum CashItemCategory
{
	None,
}
