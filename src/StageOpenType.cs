/// <summary>
/// Close is 0 and Open is 1.
/// </summary>
public enum StageOpenType
{
	Close,
	Open,
}
