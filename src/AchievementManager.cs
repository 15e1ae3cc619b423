using System.Collections.Generic;

public class AchievementManager
{
	public static AchievementManager instance
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public List<BaseAchievementData> achievementDataList
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public void CheckHiredCount() { throw new System.NotImplementedException("issue 7"); }
	public void CheckLevelUp() { throw new System.NotImplementedException("issue 7"); }
	public void CheckItemCollection() { throw new System.NotImplementedException("issue 7"); }
	public void CheckGoldAcquisition() { throw new System.NotImplementedException("issue 7"); }
	public void CheckBossKillCount(CharacterType type) { throw new System.NotImplementedException("issue 7"); }
	public void CheckAchievementCount() { throw new System.NotImplementedException("issue 7"); }
	public void CheckBuildingVisitCount() { throw new System.NotImplementedException("issue 7"); }
	public void CheckSpecialEntry() { throw new System.NotImplementedException("issue 7"); }
}
