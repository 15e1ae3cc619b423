/// <summary>
/// Item grades; no values are declared.
/// </summary>
public enum ItemGradeType
{
}
