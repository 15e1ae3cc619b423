using UnityEngine;

/// <summary>
/// One achievement of the table: its slot in commonSaveData._achievements, the counter it watches
/// (the name of the AchievementManager check that reads it) and the target that clears it.
/// </summary>
public class BaseAchievementData
{
	private int _slot;
	private string _kind;
	private int _target;
	private CharacterType _boss;

	public BaseAchievementData(int slot, string kind, int target, CharacterType boss)
	{
		_slot = slot;
		_kind = kind;
		_target = target;
		_boss = boss;
	}

	#region properties
	public AchievementStateType achievementState
	{
		get { return GameManager.instance.commonSaveData._achievements[_slot]; }
	}

	public string kind
	{
		get { return _kind; }
	}

	public CharacterType boss
	{
		get { return _boss; }
	}
	#endregion

	#region public methods
	/// <summary>
	/// Close becomes Clear once the counter reaches the target.
	/// </summary>
	public void Check(int count)
	{
		if (achievementState == AchievementStateType.Close && count >= _target)
		{
			GameManager.instance.commonSaveData._achievements[_slot] = AchievementStateType.Clear;
		}
	}
	#endregion
}
