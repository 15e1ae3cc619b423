public class BaseAchievementData
{
	public AchievementStateType achievementState
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}
}
