/// <summary>
/// Scrolling directions; only Horizontal is declared.
/// </summary>
public enum ScrollingDirection
{
	Horizontal,
}
