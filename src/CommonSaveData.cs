/*
 * Holds the player-wide save record and migrates older records forward. The record covers
 * settings, currency, kill and activity counters, pending in-app purchase slots and achievement
 * states. The constructor reads the current version from GameManager, so an instance can only be
 * built once GameManager.instance exists. A loaded record is checked with IsLastestVersion and
 * brought up to date by UpdateData, which runs every conversion step from its stored version
 * onward and then restamps the version. The Nstore adaptor writes pending payments into the
 * purchase arrays and clears them when a payment completes or is restored.
 */
using UnityEngine;
using System;

public class CommonSaveData
{
	public int				_version;
	public OnOffType		_sound;
	public OnOffType		_music;
	public OnOffType		_touchHelper;
	public LanguageType		_language;
	public int				_ownGolds;
	public int				_ownSefirahs;
	public int				_monsterKill;
	public int				_kalrieonKill;
	public int				_raumKill;
	public int				_sanguisKill;
	public int				_labolsKill;
	public int				_hauresKill;
	public int				_astarothKill;
	public int				_oculusKill;
	public float			_totalPlayTime;
	public int				_scenarioClearCount;
	public int				_loseCount;
	public int				_goldUsingCount;
	public int				_merchantDealCount;
	public int				_healWindCount;
	public int				_pubVisitCount;
	public int				_invisibleSwordCount;
	public int				_stealGold;

	//여기서부터 버전 2

	public OnOffType		m_DamageView;

	//여기서부터 버전 3
	public int				_inannaScenarioClearCount;
	public int				_inannaKill;

	public int				_arena02ClearCount;
	public int				_arena02BestKillCount;

	//-------------------------------------------------------------------------------
	// 인앱 정보.
	public int[] 			_purchasedSefirahs;
	/// <summary>
	/// _purchasedSefirahs and _purchaseIds are parallel arrays of length 3: slot i holds a pending
	/// amount and its payment ID, and an amount of 0 marks the slot as free.
	/// </summary>
	public string[] 		_purchaseIds;
	
	//-------------------------------------------------------------------------------
	// 업적 정보.
	public AchievementStateType[]	_achievements;
	
	//-------------------------------------------------------------------------------
	public CommonSaveData()
	{
		_purchasedSefirahs	= new int[3];
		_purchaseIds		= new string[3];
		// Sized to 66 entries; ConvertDataForVersion2 gives older records the same length.
		_achievements		= new AchievementStateType[66];
		_version = GameManager.instance.commonSaveDataVersion;
	}

	//-------------------------------------------------------------------------------
	public void ResetAchievement()
	{
		// Sets every achievement back to Close and zeroes the counters that feed them. Currency,
		// play time, settings and purchase slots are left as they are.
		for (int i = 0; i < _achievements.Length; i++)
		{
			_achievements[i] = AchievementStateType.Close;
		}
		
		_monsterKill			= 0;
		_kalrieonKill			= 0;
		_raumKill				= 0;
		_sanguisKill			= 0;
		_labolsKill				= 0;
		_hauresKill				= 0;
		_astarothKill			= 0;
		_oculusKill				= 0;
		_loseCount				= 0;
		_goldUsingCount			= 0;
		_merchantDealCount		= 0;
		_healWindCount			= 0;
		_pubVisitCount			= 0;
		_scenarioClearCount		= 0;
		_invisibleSwordCount	= 0;
		_stealGold				= 0;

		_inannaScenarioClearCount = 0;
		_inannaKill				= 0;
	
		_arena02ClearCount		= 0;
		_arena02BestKillCount	= 0;
	}

#region MODIFY_DATA	
	//-------------------------------------------------------------------------------
	public bool IsLastestVersion()
	{
		// This is an exact equality test, so a record whose version is higher than the build's
		// also returns false.
		int lastestVersion = GameManager.instance.commonSaveDataVersion;
		if( _version == lastestVersion ) 
			return true;
		
		return false;
	}

	//-------------------------------------------------------------------------------
	public void UpdateData()
	{
		if( _version == GameManager.instance.commonSaveDataVersion )
		{
			return;
		}
		
		// Each case runs its own step and every later one, so the steps add up as cumulative
		// migrations; a version 1 record runs steps 1, 2 and 3. A version outside 0 to 3 runs no
		// step and is only restamped below.
		switch( _version )
		{
		case 0:
			ConvertDataForVersion0();
			ConvertDataForVersion1();
			ConvertDataForVersion2();
			ConvertDataForVersion3();
			break;
			
		case 1:
			ConvertDataForVersion1();
			ConvertDataForVersion2();
			ConvertDataForVersion3();
			break;

		case 2:
			ConvertDataForVersion2();
			ConvertDataForVersion3();
			break;
		case 3:
			ConvertDataForVersion3();
			break;
		}
		
		// The version is restamped only after the steps, so a record is never marked current
		// before it has been converted.
		_version = GameManager.instance.commonSaveDataVersion;
	}

	//-------------------------------------------------------------------------------
	// 버전 0 -> 버전 1 업데이트.
	private void ConvertDataForVersion0()
	{
		_touchHelper = OnOffType.Off;
	}

	//-------------------------------------------------------------------------------
	// 버전 1 -> 버전 2 업데이트.
	private void ConvertDataForVersion1()
	{
	}

	//-------------------------------------------------------------------------------
	private void ConvertDataForVersion2()
	{
		// Convert member variable to newer one.
		m_DamageView = OnOffType.On;
		// Copies the old entries into a fresh 66-slot array; slots beyond the old length keep the
		// enum's default zero value.
		AchievementStateType[] oldAchievements = _achievements;
		_achievements = new AchievementStateType[66];
		int iCount = oldAchievements.Length;
		for( int i = 0 ; i < iCount ; i ++ )
		{
			_achievements[i] = oldAchievements[i];
		}
	}

	//-------------------------------------------------------------------------------
	// 버전 3(충성의 대가) 업데이트.
	private void ConvertDataForVersion3()
	{

	}
#endregion//MODIFY_DATA
}
