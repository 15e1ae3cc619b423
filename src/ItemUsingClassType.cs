/// <summary>
/// Item class kinds; no values are declared.
/// </summary>
public enum ItemUsingClassType
{
}
