/*
 * Checks GameManager and the text table, with each test beginning at TestHost.Fresh and using
 * TestHost.Restart to start again and read back what was saved. Popups are found by object name,
 * and their text is read from the child named Text. EngineHost.RunFrames advances the engine
 * wherever a step needs frames to take effect. The save tests write through GameManager or Prefs,
 * then check both the loaded data and the stored file.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using EasyMotion2D;
using Xunit;

// The game core: GameManager's start, saves, popups and scene changes, and the text table.
public class GameCoreTests
{
	/// <summary>
	/// Reads the renderer text of the popup's child named Text. It throws a null reference if the
	/// popup or its child is gone, so call it only while the popup is open.
	/// </summary>
	private static string PopupText(string popup)
	{
		return GameObject.Find(popup).transform.Find("Text").GetComponent<BitmapFontTextRenderer>().text;
	}

	[Fact]
	public void WaitingPopupShowsItsTextUntilHidden()
	{
		TestHost.Fresh();
		GameManager.instance.ShowWaitingPopup();
		Assert.Equal("Please wait...", PopupText("WaitingPopup"));

		// Hiding removes the popup object itself, not just its text, so Find returns null
		// afterwards.
		GameManager.instance.HideWaitingPopup();
		Assert.Null(GameObject.Find("WaitingPopup"));
	}

	[Fact]
	public void ConfirmationPopupShowsTheSpentPointsAndATapClosesIt()
	{
		TestHost.Fresh();
		new GameObject("Main Camera", typeof(Camera));
		// spendedPoint is set before ShowConfirmationPopup because the popup text carries it: 30
		// here reads as 30 Sefirah.
		GameManager.instance.spendedPoint = 30;
		GameManager.instance.ShowConfirmationPopup(ConfirmationPopupType.SpendAdPoint);
		Assert.Equal("You received 30 Sefirah.", PopupText("ConfirmationPopup"));

		// After two frames with no tap the popup is still open; only the tap at (100, 100) closes
		// it.
		EngineHost.RunFrames(2);
		Assert.NotNull(GameObject.Find("ConfirmationPopup"));
		TestHost.Tap(new Vector3(100.0f, 100.0f));
		Assert.Null(GameObject.Find("ConfirmationPopup"));
	}

	[Fact]
	public void SavedDataIsReadBackEncryptedOnTheNextStart()
	{
		TestHost.Fresh();
		GameManager manager = GameManager.instance;
		// One field of each kind is changed before SaveProfile: an int, an enum, the last
		// achievement slot (65 of 66), and profile flags and array slots. Any field that is not
		// written or read back fails one of the checks below.
		manager.commonSaveData._ownGolds = 1234;
		manager.commonSaveData._language = LanguageType.Japanese;
		manager.commonSaveData._achievements[65] = AchievementStateType.Clear;
		manager.currentProfile._stageOpenNormalYG[0] = StageOpenType.Open;
		manager.currentProfile._isProloguePlayed = ProlougeState.DirectionComplete;
		manager.currentProfile._areaOpenGD = true;
		manager.currentProfile._mercenariesHirableAlarm[0] = true;
		manager.SaveProfile();

		// Restart makes a new GameManager, so the local is fetched again; the old reference would
		// still hold the values set above.
		TestHost.Restart();
		manager = GameManager.instance;
		Assert.Equal(1234, manager.commonSaveData._ownGolds);
		Assert.Equal(LanguageType.Japanese, manager.commonSaveData._language);
		Assert.Equal(AchievementStateType.Clear, manager.commonSaveData._achievements[65]);
		Assert.Equal(StageOpenType.Open, manager.currentProfile._stageOpenNormalYG[0]);
		Assert.Equal(ProlougeState.DirectionComplete, manager.currentProfile._isProloguePlayed);
		Assert.True(manager.currentProfile._areaOpenGD);
		Assert.True(manager.currentProfile._mercenariesHirableAlarm[0]);

		// The stored file names the CommonSaveData key but has neither an XML header nor the field
		// name _ownGolds. That is how the test tells the value was stored encrypted rather than as
		// plain serialized data.
		string stored = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
		Assert.Contains("CommonSaveData", stored);
		Assert.DoesNotContain("<?xml", stored);
		Assert.DoesNotContain("_ownGolds", stored);
	}

	[Fact]
	public void ANewStartWithoutSavesHasTheSoundAndTheMusicOn()
	{
		TestHost.Fresh();
		// No save exists after Fresh, so GetString returns null and the defaults apply, with sound
		// and music both On.
		Assert.Null(EncryptedPlayerPrefs.GetString("CommonSaveData"));
		Assert.Equal(OnOffType.On, GameManager.instance.commonSaveData._sound);
		Assert.Equal(OnOffType.On, GameManager.instance.commonSaveData._music);
	}

	[Theory]
	[InlineData(0, OnOffType.Off)]
	[InlineData(1, OnOffType.On)]
	[InlineData(2, OnOffType.On)]
	public void OldSavesLoadAsTheLatestVersion(int version, OnOffType touchHelper)
	{
		TestHost.Fresh();
		// An old save with a version below 3, only 60 achievement slots, touch helper On and
		// damage view Off. It is written with Prefs.Save under the key GameManager reads.
		CommonSaveData old = new CommonSaveData();
		old._version = version;
		old._touchHelper = OnOffType.On;
		old.m_DamageView = OnOffType.Off;
		old._achievements = new AchievementStateType[60];
		old._achievements[59] = AchievementStateType.Clear;
		old._ownGolds = 500;
		Prefs.Save("CommonSaveData", old);

		TestHost.Restart();
		CommonSaveData data = GameManager.instance.commonSaveData;
		// Loading upgrades it to version 3. Traced: version 0 turns the touch helper Off while 1
		// and 2 keep it On; every version ends with damage view On and 66 slots, keeping slot 59
		// Clear and the 500 gold.
		Assert.Equal(3, data._version);
		Assert.Equal(touchHelper, data._touchHelper);
		Assert.Equal(OnOffType.On, data.m_DamageView);
		Assert.Equal(66, data._achievements.Length);
		Assert.Equal(AchievementStateType.Clear, data._achievements[59]);
		Assert.Equal(500, data._ownGolds);
	}

	[Fact]
	public void ResetAchievementClearsTheStatesAndCounters()
	{
		TestHost.Fresh();
		CommonSaveData data = GameManager.instance.commonSaveData;
		// Both ends of the 66-slot array and four counters are set, so a reset that misses either
		// end or any counter fails. Gold is set to show that unrelated fields are kept.
		data._achievements[0] = data._achievements[65] = AchievementStateType.Clear;
		data._monsterKill = data._oculusKill = data._pubVisitCount = data._arena02BestKillCount = 7;
		data._ownGolds = 9;

		data.ResetAchievement();

		Assert.All(data._achievements, state => Assert.Equal(AchievementStateType.Close, state));
		Assert.Equal(0, data._monsterKill + data._oculusKill + data._pubVisitCount + data._arena02BestKillCount);
		Assert.Equal(9, data._ownGolds);
	}

	[Fact]
	public void TextsFollowTheLanguage()
	{
		TestHost.Fresh();
		// The language is read on each GetText call, so changing it on the live save changes the
		// next lookup without a restart; the font follows it.
		GameManager.instance.commonSaveData._language = LanguageType.Korean;
		Assert.Equal("대장간", TextManager.GetText("Forge_Sign"));
		Assert.Equal("Fonts/Korean", GameManager.instance.LanguageFont.name);

		GameManager.instance.commonSaveData._language = LanguageType.English;
		Assert.Equal("Forge", TextManager.GetText("Forge_Sign"));
	}

	[Fact]
	public void OnlyASingleCopyLimitHasADuplicationText()
	{
		TestHost.Fresh();
		ItemData item = new ItemData();
		// _duplicationCount is private, so reflection sets it. A count of 1 gives the single-copy
		// text, while 2 gives null.
		FieldInfo count = typeof(ItemData).GetField("_duplicationCount", BindingFlags.Instance | BindingFlags.NonPublic);
		count.SetValue(item, 1);
		Assert.Equal("Only one can be equipped.", item.descriptionForDuplication);

		count.SetValue(item, 2);
		Assert.Null(item.descriptionForDuplication);
	}

	[Fact]
	public void SceneTransitionLoadsTheSceneAndKeepsTheTownArea()
	{
		TestHost.Fresh();
		// Going to StageSelect leaves townSceneArea at Street; only a TownSceneParamData sets it,
		// as Forge below. One frame is enough for the load, and the GameManager object survives
		// it.
		GameManager.instance.SceneTransition(new StageSelectSceneParamData(SceneType.StageSelect, true, StageSelectAreaType.YGArea));
		EngineHost.RunFrames(1);
		Assert.Equal("StageSelect", Application.loadedLevelName);
		Assert.Equal(BuildingType.Street, GameManager.instance.townSceneArea);
		Assert.NotNull(GameObject.Find("GameManager"));

		GameManager.instance.SceneTransition(new TownSceneParamData(SceneType.Town, true, BuildingType.Forge));
		EngineHost.RunFrames(1);
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal(BuildingType.Forge, GameManager.instance.townSceneArea);
	}
}
