/// <summary>
/// The popup's two answers; BackKeyDown answers No.
/// </summary>
public enum PopupButtonType
{
	Yes,
	No,
}
