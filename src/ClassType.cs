/// <summary>
/// Class kinds; no values are declared.
/// </summary>
public enum ClassType
{
}
