/// <summary>
/// Holds only DirectionComplete.
/// </summary>
public enum ProlougeState
{
	DirectionComplete,
}
