/// <summary>
/// Confirmation popup kinds; only SpendAdPoint is declared.
/// </summary>
public enum ConfirmationPopupType
{
	SpendAdPoint,
}
