/// <summary>
/// Popup kinds; only YesNo is declared.
/// </summary>
public enum PopupDialogType
{
	YesNo,
}
