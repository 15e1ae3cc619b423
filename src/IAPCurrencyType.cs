/// <summary>
/// Currency kinds for in-app purchases: dollar, won, yen and yuan.
/// </summary>
public enum IAPCurrencyType
{
	Dollar,
	Won,
	Yen,
	Yuan,
}
