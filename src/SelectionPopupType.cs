/// <summary>
/// Selection popup kinds; only Title is declared.
/// </summary>
public enum SelectionPopupType
{
	Title,
}
