/*
 * Keeps one list of achievement slots, built on first use from the rows of
 * GameData/AchievementData. Each Check method reads one counter from the current profile or the
 * common save data and hands it to every slot of its kind. The slot itself compares the counter
 * with its target. CheckAchievementCount counts the slots that are no longer Close, so it sees the
 * other checks' results only if it runs after them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The achievements of GameData/AchievementData (one row a slot: kind, target, boss). Each check
/// clears the achievements of its kind whose target its counter has reached.
/// </summary>
public class AchievementManager
{
	private static AchievementManager _instance = null;

	private List<BaseAchievementData> _achievementDataList;

	#region properties
	public static AchievementManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AchievementManager();
			}
			return _instance;
		}
	}

	public List<BaseAchievementData> achievementDataList
	{
		get { return _achievementDataList; }
	}
	#endregion

	private AchievementManager()
	{
		_achievementDataList = new List<BaseAchievementData>();
		foreach (string[] cells in DataTable.Load("GameData/AchievementData"))
		{
			// A row without a third cell gets Orc_Hero as its boss; a boss name that is not a
			// CharacterType makes Enum.Parse throw.
			CharacterType boss = (cells.Length > 2) ? (CharacterType)System.Enum.Parse(typeof(CharacterType), cells[2]) : CharacterType.Orc_Hero;
			// The first argument is the row's position in the list, counting from 0.
			_achievementDataList.Add(new BaseAchievementData(_achievementDataList.Count, cells[0], int.Parse(cells[1]), boss));
		}
	}

	#region public methods
	public void CheckHiredCount()
	{
		Check("HiredCount", GameManager.instance.currentProfile._hiredCount);
	}

	public void CheckLevelUp()
	{
		Check("LevelUp", GameManager.instance.currentProfile._topLevel);
	}

	public void CheckItemCollection()
	{
		Check("ItemCollection", GameManager.instance.currentProfile._collectedItemCount);
	}

	public void CheckGoldAcquisition()
	{
		Check("GoldAcquisition", GameManager.instance.commonSaveData._ownGolds);
	}

	public void CheckBossKillCount(CharacterType type)
	{
		CommonSaveData save = GameManager.instance.commonSaveData;
		// The bosses in the order of the town's calls, one kill counter each.
		int[] kills = { save._kalrieonKill, save._raumKill, save._sanguisKill, save._labolsKill,
						save._hauresKill, save._astarothKill, save._oculusKill };
		for (int i = 0; i < _achievementDataList.Count; i++)
		{
			BaseAchievementData data = _achievementDataList[i];
			if (data.kind == "BossKillCount" && data.boss == type)
			{
				data.Check(kills[(int)type]);
			}
		}
	}

	public void CheckAchievementCount()
	{
		int count = 0;
		for (int i = 0; i < _achievementDataList.Count; i++)
		{
			// Every state other than Close counts, which here means Clear.
			if (_achievementDataList[i].achievementState != AchievementStateType.Close)
			{
				count++;
			}
		}
		Check("AchievementCount", count);
	}

	public void CheckBuildingVisitCount()
	{
		// All BuildingVisitCount slots are measured by the Pub visit counter.
		Check("BuildingVisitCount", GameManager.instance.commonSaveData._pubVisitCount);
	}

	public void CheckSpecialEntry()
	{
		Check("SpecialEntry", GameManager.instance.currentProfile._specialEntryCount);
	}
	#endregion

	#region private methods
	private void Check(string kind, int count)
	{
		for (int i = 0; i < _achievementDataList.Count; i++)
		{
			if (_achievementDataList[i].kind == kind)
			{
				_achievementDataList[i].Check(count);
			}
		}
	}
	#endregion
}
