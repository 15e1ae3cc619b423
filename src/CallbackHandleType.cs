/// <summary>
/// Callback kinds; only GameObjectDestroy is declared.
/// </summary>
public enum CallbackHandleType
{
	GameObjectDestroy,
}
