/// <summary>
/// A slot is Close until its target is reached, then Clear.
/// </summary>
public enum AchievementStateType
{
	Close,
	Clear,
}
