/// <summary>
/// Touch phases, in order: Began, Move, End.
/// </summary>
public enum TouchState
{
	Began,
	Move,
	End,
}
