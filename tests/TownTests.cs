/*
 * Plays the town scene through TownSceneController the way a player does, with taps on named
 * objects, drags and key presses. Open starts a game, lets a setup change the save, builds the
 * scene, caches the camera, signs, street and director in static fields, then runs five frames.
 * Speeches are tracked by the director's _totalDialogPage, the pages left, which SkipSpeech taps
 * down to zero. The camera scrolls along x from 0 to 960, against the finger.
 */
using System;
using System.Reflection;
using UnityEngine;
using EasyMotion2D;
using Xunit;

// The town scene as the start builds it, played through TownSceneController by touches and keys.
public class TownTests
{
	/// <summary>
	/// Shared by the helpers and reset by every Open, so a test that rebuilds without Open must
	/// fetch _director again itself.
	/// </summary>
	private static Transform _camera;
	private static Transform _signs;
	private static GameObject _street;
	private static TownSceneDirector _director;

	/// <summary>
	/// setup runs after StartGame and before Build, so the save changes it makes are what the scene
	/// is built from.
	/// </summary>
	private static TownSceneController Open(Action setup = null, RuntimePlatform platform = RuntimePlatform.Android)
	{
		TestHost.Fresh(platform);
		TownScene.StartGame();
		if (setup != null)
		{
			setup();
		}
		TownSceneController town = TownScene.Build();
		_camera = Camera.main.transform;
		_signs = GameObject.Find("BuildingSigns").transform;
		_street = GameObject.Find("BG_Street");
		_director = _camera.GetComponent<TownSceneDirector>();
		EngineHost.RunFrames(5);
		return town;
	}

	private static void Tap(string name)
	{
		// Value throws when ScreenPoint gives null, which is why buildings off to the right are
		// dragged into view before they are tapped. One frame lets the tap take effect.
		TestHost.Tap(TownScene.ScreenPoint(name).Value);
		EngineHost.RunFrames(1);
	}

	private static void SkipSpeech()
	{
		// Taps until no page is left; it loops forever if a tap never turns a page.
		while (_director._totalDialogPage != 0)
		{
			Tap("Speech");
		}
	}

	/// <summary>
	/// Touches down at (480, 320) and moves to dx in two steps. Traced: Drag(-200) from 0 moves the
	/// camera to 200, a further Drag(-2000) stops at 960, and Drag(300) at 0 stays at 0.
	/// </summary>
	private static void Drag(float dx)
	{
		EngineHost.TouchDown(new Vector3(480.0f, 320.0f));
		EngineHost.TouchMove(new Vector3(480.0f + dx * 0.5f, 320.0f));
		EngineHost.TouchMove(new Vector3(480.0f + dx, 320.0f));
		EngineHost.TouchUp(new Vector3(480.0f + dx, 320.0f));
	}

	private static bool Shown(Transform sprite)
	{
		// A sprite counts as shown only when its object is active and its renderer visible; either
		// one alone is not enough.
		return sprite.gameObject.active && sprite.GetComponent<SpriteRenderer>().visible;
	}

	private static string Text(Transform text)
	{
		return text.GetComponent<BitmapFontTextRenderer>().text;
	}

	private static GameObject Background(string building)
	{
		return _camera.Find("BG_Buildings/" + building).gameObject;
	}

	private static CommonSaveData Save
	{
		get { return GameManager.instance.commonSaveData; }
	}

	[Fact]
	public void OpeningShowsSignsInTheSaveLanguageTheSpeechTitleMusicEventsAndNewMarks()
	{
		Open(() =>
		{
			Save._language = LanguageType.Korean;
			Save._music = OnOffType.On;
			Save._ownGolds = 10000;
			GameManager.instance.currentProfile._mercenariesHirableAlarm[0] = true;
		});
		Assert.Equal("병영", Text(_signs.Find("Barrack/Text")));
		Assert.Equal("병영", Text(_signs.Find("Barrack/TextShadow")));
		AudioSource music = GameObject.Find("SoundManager").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("Sound/TownBGM", music.clip.name);

		// The street's pending speech comes first, over a hidden street.
		Assert.False(_signs.Find("Barrack").gameObject.active);
		Assert.Equal("대장님! 마을에 돌아오신 걸 환영합니다.", Text(_camera.Find("Speech")));
		SkipSpeech();

		// After the speech, event marks show on Barrack and BlackMarket, and only the right arrow
		// is on, pointing to the marked building out of view.
		Assert.True(Shown(_signs.Find("Barrack/Event")));
		Assert.True(Shown(_signs.Find("BlackMarket/Event")));
		Assert.False(Shown(_signs.Find("Forge/Event")));
		Assert.True(_camera.Find("EventIndicatorRight").gameObject.active);
		Assert.False(_camera.Find("EventIndicatorLeft").gameObject.active);
		Assert.True(Shown(_signs.Find("Pub/New")));
		Assert.True(Shown(_signs.Find("HallOfFame/New")));

		// The title sits at y 320 after 30 frames and is destroyed by 120 frames.
		EngineHost.RunFrames(30);
		Assert.Equal(320.0f, _camera.Find("Title").localPosition.y);
		EngineHost.RunFrames(90);
		Assert.Null(_camera.Find("Title"));

		// A second Open with music Off and no other setup: the music does not play and the Pub's
		// new mark is off.
		Open(() => Save._music = OnOffType.Off);
		Assert.False(GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying);
		Assert.False(Shown(_signs.Find("Pub/New")));
	}

	[Fact]
	public void APlayedSpeechStaysPlayedOnTheNextStart()
	{
		Open();
		SkipSpeech();

		// Restart, then a rebuild without Open, so _director is fetched again. The speech already
		// played leaves no pages, and the sign shows at once.
		TestHost.Restart();
		TownScene.StartGame();
		TownScene.Build();
		_director = Camera.main.GetComponent<TownSceneDirector>();
		EngineHost.RunFrames(5);

		Assert.Equal(0, _director._totalDialogPage);
		Assert.True(GameObject.Find("BuildingSigns/Barrack").active);
	}

	[Fact]
	public void EachSignEntersItsBuildingAfterItsSpeechAndBackLeavesToTheStreet()
	{
		TownSceneController town = Open(() =>
		{
			Save._ownGolds = 50;
			Save._ownSefirahs = 7;
			Save._pubVisitCount = 9;
		});
		SkipSpeech();

		// HallOfFame is off screen, so the camera is dragged to 500 before it, and BlackMarket
		// stays in view from there.
		foreach (string building in new string[] { "Barrack", "Forge", "Pub", "HallOfFame", "BlackMarket" })
		{
			if (building == "HallOfFame")
			{
				Drag(-500.0f);
			}
			Tap(building);
			Transform display = Background(building).transform.Find("Display");
			Assert.False(_street.active);
			Assert.False(_signs.Find(building).gameObject.active);
			Assert.True(Background(building).active);
			// Barrack has two pending pages and BlackMarket one. While pages remain, the Display
			// with gold and Sefirah stays hidden.
			Assert.Equal(building == "Barrack" ? 2 : building == "BlackMarket" ? 1 : 0, _director._totalDialogPage);
			Assert.Equal(_director._totalDialogPage == 0, display.gameObject.active);
			SkipSpeech();

			Assert.Equal(building, town.currentBuilding.ToString());
			Assert.True(display.gameObject.active);
			Assert.Equal("50", Text(display.Find("Gold")));
			Assert.Equal("7", Text(display.Find("Sefirah")));

			Tap("BackButton");
			Assert.True(_street.active);
			Assert.True(_signs.Find(building).gameObject.active);
			Assert.False(Background(building).active);
			Assert.Equal(BuildingType.Street, town.currentBuilding);
		}

		// The single Pub visit took the count from 9 to 10, which clears achievement 15; the
		// HallOfFame new mark then shows.
		Assert.Equal(10, Save._pubVisitCount);
		Assert.Equal(AchievementStateType.Clear, Save._achievements[15]);
		Assert.True(Shown(_signs.Find("HallOfFame/New")));
	}

	[Fact]
	public void BackDuringABuildingSpeechLeavesWithTheSpeechStillPending()
	{
		Open();
		SkipSpeech();
		Tap("Barrack");

		// Escape during Barrack's speech leaves the building: the pages drop to 0, but the event
		// stays pending and its mark shows again.
		EngineHost.PressKey(KeyCode.Escape);

		Assert.True(_street.active);
		Assert.False(Background("Barrack").active);
		Assert.Equal(0, _director._totalDialogPage);
		Assert.True(_director.IsHaveEvent(BuildingType.Barrack));
		Assert.True(Shown(_signs.Find("Barrack/Event")));
	}

	/// <summary>
	/// An owner absence for one area, with a block-speech key named after that area.
	/// </summary>
	private static OwnerMissing Away(OwnerHideBuildingType area)
	{
		OwnerMissing missing = new OwnerMissing();
		missing._area = area;
		missing._blockSpeech = "Block_" + area;
		return missing;
	}

	[Fact]
	public void ABuildingWithoutItsOwnerPlaysItsBlockSpeechUnlessASpeechWaitsThere()
	{
		TownSceneController town = Open(() => GameManager.instance.ownerMissingArray =
			new OwnerMissing[] { Away(OwnerHideBuildingType.Forge), Away(OwnerHideBuildingType.BlackMarket) });
		SkipSpeech();
		// With Forge and BlackMarket absent, indexes 1 and 3 of ownerHideArray are set.
		Assert.Equal(new bool[] { false, true, false, true }, town.ownerHideArray);

		// Tapping the Forge does not enter it; its block speech plays over the street.
		Tap("Forge");
		Assert.True(_street.active);
		Assert.False(Background("Forge").active);
		Assert.Equal("The smith is away. The forge is closed.", Text(_camera.Find("Speech")));

		// The touch belongs to the speech until it ends, then to the street again.
		Tap("Barrack");
		// The first Barrack tap only ends the block speech, and the second one enters.
		Assert.False(Background("Barrack").active);
		Assert.Equal(0, _director._totalDialogPage);
		Tap("Barrack");
		Assert.True(Background("Barrack").active);
		SkipSpeech();
		Tap("BackButton");

		Drag(-500.0f);
		// A waiting speech takes priority over the absence: BlackMarket is entered to play it, and
		// only a later tap gives the block speech.
		Tap("BlackMarket");
		Assert.True(Background("BlackMarket").active);
		SkipSpeech();
		// Once its speech is heard, the owner's absence sends the player out.
		Assert.False(Background("BlackMarket").active);
		Assert.True(_street.active);
		Tap("BlackMarket");
		Assert.False(Background("BlackMarket").active);
		Assert.Equal("The merchant is away. The black market is closed.", Text(_camera.Find("Speech")));
	}

	[Fact]
	public void GateLeavesForStageSelectOnlyOnceNoRequiredSpeechIsPending()
	{
		Open(() => GameManager.instance.currentProfile._areaOpenGD = true);
		SkipSpeech();
		Drag(-960.0f);

		// While Barrack's speech is pending, the gate only answers with a speech beginning Not
		// yet!. The next tap ends that speech, and no level is loaded.
		Tap("Gate");
		Assert.StartsWith("Not yet!", Text(_camera.Find("Speech")));
		Tap("Gate");
		Assert.Equal(0, _director._totalDialogPage);
		Assert.Equal(string.Empty, Application.loadedLevelName);

		Drag(960.0f);
		Tap("Barrack");
		SkipSpeech();
		Tap("BackButton");
		Drag(-960.0f);
		Tap("Gate");

		// Once Barrack's speech is heard, the gate loads StageSelect. With _areaOpenGD set in
		// setup, the private _sceneParam, read by reflection, asks for AreaSelect.
		Assert.Equal("StageSelect", Application.loadedLevelName);
		object param = typeof(GameManager).GetField("_sceneParam", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameManager.instance);
		Assert.Equal(StageSelectAreaType.AreaSelect, ((StageSelectSceneParamData)param).areaType);
	}

	[Fact]
	public void BackOnTheStreetAsksToReturnToTheTitle()
	{
		Open();
		SkipSpeech();

		// While the return-to-title popup floats, drags do not scroll and the signs and back
		// button hide; No brings them back.
		Tap("BackButton");
		Assert.True(GameManager.instance.popupFloating);
		Assert.NotNull(GameObject.Find("Yes"));
		Drag(-300.0f);
		Assert.Equal(0.0f, _camera.position.x);
		Assert.False(_signs.Find("Barrack").gameObject.active);
		Assert.False(_camera.Find("BackButton").gameObject.active);
		Tap("No");
		Assert.False(GameManager.instance.popupFloating);
		Assert.True(_signs.Find("Barrack").gameObject.active);
		Assert.True(_camera.Find("BackButton").gameObject.active);
		Drag(-100.0f);
		Assert.Equal(100.0f, _camera.position.x);

		// Escape opens the same popup, and a second Escape closes it.
		EngineHost.PressKey(KeyCode.Escape);
		Assert.True(GameManager.instance.popupFloating);
		EngineHost.PressKey(KeyCode.Escape);
		Assert.False(GameManager.instance.popupFloating);
		Assert.Null(GameObject.Find("Yes"));

		Tap("BackButton");
		// Gold changed just before Yes is saved on the way to Main, as the restart shows.
		Save._ownGolds = 77;
		Tap("Yes");
		Assert.Equal("Main", Application.loadedLevelName);
		TestHost.Restart();
		Assert.Equal(77, Save._ownGolds);
	}

	[Fact]
	public void APackOwnedAtTheGoogleStoreIsAddedWhenTheTownOpens()
	{
		// An owned pack of product 1 at GoogleIAB is granted while the town opens, with no
		// purchase made.
		Open(() => GoogleIAB.OwnPurchase(TestHost.GoogleProductId(1)));

		Assert.Equal(1100, Save._ownSefirahs);
	}

	[Fact]
	public void BlackMarketOpensTheOfferWallAndAResumeTurnsHeldPointsIntoPaidCurrency()
	{
		Open();
		SkipSpeech();
		// Both buttons are hidden on the street; the ad-site button is tapped inside the
		// BlackMarket.
		Assert.False(_camera.Find("Btn_ConnectAdSite").gameObject.active);
		Assert.False(_camera.Find("Btn_Leaderboard").gameObject.active);
		Drag(-500.0f);
		Tap("BlackMarket");
		SkipSpeech();

		Tap("Btn_ConnectAdSite");
		Assert.True(TapjoyPlugin.isOfferWallShown);

		// Held points are collected on resume. Pausing, unpausing and ten frames turn 30 held
		// points into 30 Sefirah, update the display, show the confirmation popup and spend the
		// held points to 0.
		TapjoyPlugin.AwardTapPoints(30);
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		EngineHost.RunFrames(10);
		Assert.Equal(30, Save._ownSefirahs);
		Assert.Equal("30", Text(Background("BlackMarket").transform.Find("Display/Sefirah")));
		Assert.NotNull(GameObject.Find("ConfirmationPopup"));
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());
	}

	[Fact]
	public void OnIPhoneWithGameCenterTheLeaderboardButtonShowsTheLeaderboard()
	{
		// The scene is built for the iPhone platform, where tapping the leaderboard button shows a
		// leaderboard id.
		Open(null, RuntimePlatform.IPhonePlayer);
		SkipSpeech();

		Tap("Btn_Leaderboard");

		Assert.NotNull(GameCenterBinding.shownLeaderboardId);
	}

	[Fact]
	public void DragScrollsWithinTheStreetAndHidesTheArrowOfABuildingBroughtIntoView()
	{
		Open();
		SkipSpeech();
		// The right arrow marks an event building out of view; once the camera reaches 960 that
		// building is in view and the arrow hides.
		GameObject arrow = _camera.Find("EventIndicatorRight").gameObject;

		Drag(300.0f);
		Assert.Equal(0.0f, _camera.position.x);
		Drag(-200.0f);
		Assert.Equal(200.0f, _camera.position.x);
		Assert.True(arrow.active);
		Drag(-2000.0f);
		Assert.Equal(960.0f, _camera.position.x);
		Assert.False(arrow.active);
	}
}
