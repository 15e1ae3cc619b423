/// <summary>
/// Off is 0 and On is 1.
/// </summary>
public enum OnOffType
{
	Off,
	On,
}
