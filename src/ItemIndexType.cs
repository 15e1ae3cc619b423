/// <summary>
/// Item indexes; no values are declared.
/// </summary>
public enum ItemIndexType
{
}
