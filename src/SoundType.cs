/// <summary>
/// Sound kinds; no values are declared.
/// </summary>
public enum SoundType
{
}
