/*
 * Runs the town hub scene. It localizes the building signs and builds a list of tappable sign and
 * HUD buttons. Touches on those buttons lead to entering a building, leaving town, or opening the
 * ad site or leaderboard. Every building change goes through WaitDirection, which hides the UI,
 * blacks the screen and starts the director's speech; DirectionPass later restores the UI and
 * calls the building controller's Enter. A small per-frame state machine delays touch
 * registration, Update maps the Android back key onto the same paths, and ad point callbacks add
 * currency and refresh the money shown in the building controllers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EasyMotion2D;

/**
 * @brief        타운씬의 메인 스크립트
 */
public class TownSceneController : MonoBehaviour, iFlickerListener, IImageEffectCallback, ITouchInterface
{
	/// <summary>
	/// Identifies what each entry in _buttons does when released. Null (-1) is only a "no button"
	/// marker used by m_NowEventType and the event-icon mapping, and no Button is ever created with
	/// it.
	/// </summary>
	private enum ButtonType
	{
		Null = -1,
		BackButton = 0,
		Barrack,
		Pub,
		Forge,
		Gate,
		HallOfFame,
		BlackMarket,
		OpenAdSite,
		LeaderBoard,
	}
	
	/// <summary>
	/// Pairs a tappable transform with its normal sprite, its highlight sprite (_selRenderer, shown
	/// while held) and optional event and "new" badge sprites. GetButton(Transform) matches touches
	/// by the _transform reference, so if two buttons shared a transform only the first in the list
	/// could be reached.
	/// </summary>
	private class Button
	{
		public ButtonType _type;
		public Transform _transform;
		public SpriteRenderer _orgRenderer;
		public SpriteRenderer _selRenderer;
		/// <summary>
		/// _eventRenderer is null for the back, ad, leaderboard and gate buttons, and _newRenderer
		/// is set only for Pub and HallOfFame.
		/// </summary>
		public SpriteRenderer _eventRenderer;
		public SpriteRenderer _newRenderer;
		
		public Button(ButtonType type, Transform buttonsTransform,
			SpriteRenderer orgImageRenderer, SpriteRenderer selImageRenderer,
			SpriteRenderer eventRenderer, SpriteRenderer newRenderer)
		{
			_type = type;
			_transform = buttonsTransform;
			_orgRenderer = orgImageRenderer;
			_selRenderer = selImageRenderer;
			_eventRenderer = eventRenderer;
			_newRenderer = newRenderer;
		}
		
		/// <summary>
		/// Clears and drops the normal, highlight and event sprite references so the button no
		/// longer holds scene objects.
		/// </summary>
		public void ReleaseSelf()
		{
			_transform = null;
			if (_orgRenderer != null) { _orgRenderer.Clear(); _orgRenderer = null; }
			if (_selRenderer != null) { _selRenderer.Clear(); _selRenderer = null; }
			if (_eventRenderer != null) { _eventRenderer.Clear(); _eventRenderer = null; }
		}
	}
	
	/// <summary>
	/// Update advances exactly one state per frame from Idle to Running, so touch listening starts
	/// on the fourth frame after the scene loads; DirectionPass and InitComponents only advance.
	/// </summary>
	private enum SceneState
	{
		Idle = 0,
		DirectionPass,
		InitComponents,
		TouchReceiveAllow,
		Running,
	}
	
	
	/**
	* @brief        gameObject 클리어
	*/	
	void OnDestroy()
	{
		// Drops all scene references when this component is destroyed.
		ReleaseSelf();
	}
	
	/// <summary>
	/// Releases the buttons first, then nulls the scene references, then gives each building
	/// controller, the flicker and the popup their own ReleaseSelf. Every step checks for null
	/// before using a reference, so a second call finds everything null and does nothing.
	/// </summary>
	public void ReleaseSelf()
	{
		if(_buttons != null) {
			for(int i = 0, count = _buttons.Count; i < count; i++) {
				if(_buttons[i] != null) {
					_buttons[i].ReleaseSelf();
					_buttons[i] = null;
				}
			}
			_buttons = null;
		}
		
		// The hover references come from _buttons via GetButton, so the loop above has already
		// released them and these calls find their sprites null.
		if(_hoverStartButton != null) {
			_hoverStartButton.ReleaseSelf();
			_hoverStartButton = null;
		}
		if(_hoverButton != null) {
			_hoverButton.ReleaseSelf();
			_hoverButton = null;
		}
		
		_commonTouchInterface = null;
		_cameraUtil = null;
		
		_bgStreet = null;
		
		_buildingSigns = null;
		
		_backButton = null;
		_backButtonTransform = null;
		
		_btnOpenAdSiteObj = null;
		_btnOpenAdSiteTf = null;
		
		_btnShowLeaderboardObj = null;
		_btnShowLeaderboardTf = null;
		
		_bgBarrack = null;
		_bgForge = null;
		_bgHallOfFame = null;
		_bgPub = null;
		_bgBlackMarket = null;
		
		if(_flurryParam != null) { _flurryParam.Clear(); _flurryParam = null; }
		
		if (_currentBuildingController != null) 
		{
			_currentBuildingController.ReleaseSelf();
			_currentBuildingController = null;
		}
		if (_barrackController != null) 
		{
			_barrackController.ReleaseSelf();
			_barrackController = null;
		}
		if (_forgeController != null) 
		{
			_forgeController.ReleaseSelf();
			_forgeController = null;
		}
		if (_hallOfFameController != null) 
		{
			_hallOfFameController.ReleaseSelf();
			_hallOfFameController = null;
		}
		if (_pubController != null) 
		{
			_pubController.ReleaseSelf();
			_pubController = null;
		}
		if (_blackMarketController != null) 
		{
			_blackMarketController.ReleaseSelf();
			_blackMarketController = null;
		}
		
		_ownerHideArray = null;
		
		_titleTransform = null;
		
		_mainCameraTransform = null;
		
		if (_townSceneDirector != null) {
			_townSceneDirector = null;
		}
		
		_gameManager = null;
		
		_eventIconIndicatorLeft = null;
		_eventIconIndicatorRight = null;
		
		if(_defaultFlicker != null) { _defaultFlicker.ReleaseSelf(); _defaultFlicker = null; }
		
		if(_askingPopupDialog != null) {
			_askingPopupDialog.ReleaseSelf();
			_askingPopupDialog = null;
		}
	}
	
	
	// 외부 접근을 위한 프로퍼티
	public BuildingType currentBuilding
	{
		// Returns _selectBuilding, the building last chosen by a tap. This can differ from
		// _currentBuilding, the one actually entered, when the owner-missing check blocks entry.
		get { return _selectBuilding; }
	}
	
	/// <summary>
	/// Indexed Pub 0, Forge 1, HallOfFame 2, BlackMarket 3, as filled by
	/// SetOwnerMissingEachBuilding; true means that building's owner is absent.
	/// </summary>
	public bool[] ownerHideArray
	{
		get { return _ownerHideArray; }
	}
	
	public Transform backButtonTransform
	{
		get { return _backButtonTransform; }
	}
	
	
	
	// ========================================
	// Button class
	// ========================================
	private List<Button> _buttons;
	/// <summary>
	/// _hoverStartButton is the button under the finger when the touch began; _hoverButton is the
	/// one under it now, or null once the finger leaves it. A release only fires when the two are
	/// the same button, and _pressed records that the touch began on a button.
	/// </summary>
	private Button _hoverStartButton;
	private Button _hoverButton;
	private bool _pressed;
	
	
	// ========================================
	// Injection/Resource
	// ========================================
	private CommonTouchInterface _commonTouchInterface;
	private CameraUtil _cameraUtil; // 카메라에 대한 Singleton
	
	/// <summary>
	/// True while the street view is shown, and false inside a building or once leaving through the
	/// gate has started; tap handling, the back key and Backward all branch on it.
	/// </summary>
	private bool _isFocusOnStreet;
	private SceneState _state;
	private BuildingType _selectBuilding;	// 현재 선택한 건물
	private BuildingType _currentBuilding;	// 들어와 있는 건물
	
	private GameObject _bgStreet;
	
	private GameObject _buildingSigns;
	
	private GameObject _backButton;
	private Transform _backButtonTransform;
	
	private GameObject _btnOpenAdSiteObj;
	private Transform _btnOpenAdSiteTf;
	
	private int _spendedPoint;
	
	private GameObject _btnShowLeaderboardObj;
	private Transform _btnShowLeaderboardTf;
	
	// 이펙트를 가진 큰 배경
	private GameObject _bgBarrack;
	private GameObject _bgForge;
	private GameObject _bgHallOfFame;
	private GameObject _bgPub;
	private GameObject _bgBlackMarket;
	
	private BuildingController _currentBuildingController;
	
	private BuildingController _barrackController;
	private BuildingController _forgeController;
	private BuildingController _hallOfFameController;
	private BuildingController _pubController;
	private BuildingController _blackMarketController;
	
	// 건물 주인이 없는 경우 각 건물 숨기기
	private bool[] _ownerHideArray;
	
	
	
	// タイトルバー 연출 変数
	private Transform _titleTransform;
	/// <summary>
	/// Makes the title slide play only on the first street visit, and tells EnterBuilding that a
	/// title animation may still be running.
	/// </summary>
	private bool _titleBarMoveOnce;
	
	private Transform _mainCameraTransform;
	
	private TownSceneDirector _townSceneDirector;
	
	private GameManager _gameManager;
	
	private GameObject _eventIconIndicatorLeft;
	private GameObject _eventIconIndicatorRight;
	/// <summary>
	/// X of the farthest event building found beyond the left and right screen edges by the last
	/// SetEventIndicator call; -1 means none was found on that side.
	/// </summary>
	private float _indicatorMinX;
	private float _indicatorMaxX;
	
	private DefaultFlicker _defaultFlicker; // 이벤트 및 대화
	
	private PopupDialog _askingPopupDialog;
	private bool _popupOn;
	
	/// <summary>
	/// When true, the next Android back press is swallowed and only clears the flag; Awake resets
	/// it on every town load.
	/// </summary>
	public static bool 		m_isBuildingFlag = false;
	/// <summary>
	/// Set true whenever the title selection popup opens from this scene and reset in Awake; this
	/// class never reads it.
	/// </summary>
	public static bool 	m_isSpeechDelay = false;

	/// <summary>
	/// m_NowEventType is the building whose event icon was last turned on. m_NowClickType is the
	/// building last tapped. When the two match, the Android back key inside that building opens
	/// the title popup instead of leaving.
	/// </summary>
	private ButtonType m_NowEventType;
	private ButtonType m_NowClickType;
	
	/// <summary>
	/// Reused parameter dictionary for the building-entry analytics event; EnterBuilding clears it
	/// and adds the single BuildingType key each time.
	/// </summary>
	private Dictionary<string, string> _flurryParam;
	
	
	
	// 초기화 (오브젝트가 생성된 직후 호출됨)
	void Awake()
	{
		// Every scene object is resolved by a fixed child name. A missing child throws a
		// NullReferenceException here, so renaming an object in the scene means renaming it here
		// too.
		_cameraUtil = CameraUtil.instance;
		_titleBarMoveOnce = _isFocusOnStreet = false;
		_state = SceneState.Idle;
		
		_gameManager = GameManager.instance;
		
		Camera mainCamera = Camera.main;
		_defaultFlicker = mainCamera.GetComponent<DefaultFlicker>();
		
		_commonTouchInterface = _cameraUtil.commonTouchInterface;
		
		_mainCameraTransform = mainCamera.transform;
		_townSceneDirector = mainCamera.GetComponent<TownSceneDirector>();
		
		_eventIconIndicatorLeft = mainCamera.transform.Find("EventIndicatorLeft").gameObject;
		_eventIconIndicatorRight = mainCamera.transform.Find("EventIndicatorRight").gameObject;
		
		
		
		_bgStreet = GameObject.Find("BG_Street");
		// Both street background layers get depth 88, a larger value than the 76 to 79 used for
		// the signs in AddButtons.
		Transform bgTransform = _bgStreet.transform;
		(bgTransform.Find("00").GetComponent<SpriteRenderer>()).depth = 88;
		(bgTransform.Find("01").GetComponent<SpriteRenderer>()).depth = 88;
		
		_buildingSigns = GameObject.Find("BuildingSigns");
		
		// Each sign has a Text and a TextShadow renderer. Both get the current language font and
		// the same localized string, so the shadow always matches the text; the same block repeats
		// for the six signs and the title.
		Transform textRendererTransform = _buildingSigns.transform.Find("Barrack");
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		BitmapFontTextRenderer textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		BitmapFontTextRenderer textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		string text = TextManager.GetText("Barrack_Sign");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		textRendererTransform = _buildingSigns.transform.Find("BlackMarket");
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		text = TextManager.GetText("BlackMarket_Sign");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		textRendererTransform = _buildingSigns.transform.Find("Forge");
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		text = TextManager.GetText("Forge_Sign");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		textRendererTransform = _buildingSigns.transform.Find("Gate");
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		text = TextManager.GetText("Gate_Sign");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		textRendererTransform = _buildingSigns.transform.Find("HallOfFame");
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		text = TextManager.GetText("HallOfFame_Sign");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		textRendererTransform = _buildingSigns.transform.Find("Pub");
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		text = TextManager.GetText("Pub_Sign");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		// The large building backdrops live under the camera; EnterBuilding switches one on and
		// Backward switches it off again.
		Transform bgBuildings = _mainCameraTransform.Find("BG_Buildings");
		
		_bgBarrack = bgBuildings.Find("Barrack").gameObject;
		_bgForge = bgBuildings.Find("Forge").gameObject;
		_bgHallOfFame = bgBuildings.Find("HallOfFame").gameObject;
		_bgPub = bgBuildings.Find("Pub").gameObject;
		_bgBlackMarket = bgBuildings.Find("BlackMarket").gameObject;
		
		
		
		// 타이틀
		_titleTransform = _mainCameraTransform.Find("Title");
		
		textRendererTransform = _titleTransform;
		
		(textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textRenderer = textRendererTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		(textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>()).font = GameManager.instance.LanguageFont;
		textShadowRenderer = textRendererTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		
		
		text = TextManager.GetText("Town_Title");
		textShadowRenderer.text = textRenderer.text = text;
		
		
		
		// The five building controllers are components on the main camera, and any that are absent
		// stay null. UpdateMoney null-checks four of them.
		_barrackController = _mainCameraTransform.GetComponent<BarrackController>();
		_forgeController = _mainCameraTransform.GetComponent<ForgeController>();
		_hallOfFameController = _mainCameraTransform.GetComponent<HallOfFameController>();
		_pubController = _mainCameraTransform.GetComponent<PubController>();
		_blackMarketController = _mainCameraTransform.GetComponent<BlackMarketController>();
		_currentBuildingController = null;
		
		// The scene starts on the street with focus there; Start may move straight into a building
		// afterwards.
		_selectBuilding = BuildingType.Street;
		_hoverButton = null;
		_isFocusOnStreet = true;
		
		_ownerHideArray = new bool[4];
		
		// AddButtons needs _mainCameraTransform and _buildingSigns, so it must run after both have
		// been found above.
		AddButtons();
		
		_flurryParam = new Dictionary<string, string>();
		IAPAdaptor.instance.RestorePurchase();

		// isSpendingAdPoint is raised before the point load, so the resume coroutine does not
		// request a second load until OnSpendPoint clears the flag.
		GameManager.instance.isSpendingAdPoint = true;

		GameManager.instance.sceneForAd = SceneTypeForAd.TownStreet;
		AdProxy.instance.LoadPoint(GameManager.instance.sceneForAd);

		// Static fields outlive scene reloads, so both flags are reset here each time the town
		// loads.
		TownSceneController.m_isSpeechDelay = false;
		TownSceneController.m_isBuildingFlag = false;
	}
	
	
	
	// 컴포넌트가 활성화되거나 게임오브젝트에 적용된 직후 호출됨
	void Start()
	{
		// The SceneData object carries this scene's BGM and is destroyed once its track has been
		// started.
		GameObject sceneDataObj = GameObject.Find("SceneData");
		SoundManager.instance.Play(sceneDataObj.GetComponent<StageData>()._mainBGM);
		Destroy(sceneDataObj);
		
		if (_selectBuilding != BuildingType.Street)
		{
			StartBuildingSceneControll();
		}
		
		// A non-street townSceneArea makes the town open directly inside that building. This goes
		// through EnterBuilding, so the owner checks and the direction still apply.
		if(_gameManager.townSceneArea != BuildingType.Street) {
			_selectBuilding = _gameManager.townSceneArea;
			EnterBuilding();
		}
		
		// The confirmation popup is a 600 by 400 rect centred on the origin, from (-300,-200) to
		// (300,200). It is parented to the camera and hidden until needed.
		float width = 600.0f;
		float height = 400.0f;
		Rect rect = new Rect(-width * 0.5f, -height * 0.5f, width, height);
		_askingPopupDialog = new PopupDialog(rect, PopupDialogType.YesNo, _mainCameraTransform);
		_askingPopupDialog.SetTownSceneController(this);
		_askingPopupDialog.SetActivate(false, false);
		
		// Achievement checks run on every town load, including one boss-kill check per listed boss
		// type.
		AchievementManager.instance.CheckHiredCount();
		AchievementManager.instance.CheckLevelUp();
		AchievementManager.instance.CheckItemCollection();
		AchievementManager.instance.CheckGoldAcquisition();
		AchievementManager.instance.CheckBossKillCount(CharacterType.Orc_Hero);
		AchievementManager.instance.CheckBossKillCount(CharacterType.Bomb_Goblin);
		AchievementManager.instance.CheckBossKillCount(CharacterType.Orc_Hero_Wizard);
		AchievementManager.instance.CheckBossKillCount(CharacterType.Troll_Hero);
		AchievementManager.instance.CheckBossKillCount(CharacterType.Stone_Golem);
		AchievementManager.instance.CheckBossKillCount(CharacterType.Skeleton_Hero);
		AchievementManager.instance.CheckBossKillCount(CharacterType.Oculus);
		AchievementManager.instance.CheckAchievementCount();
		
		ApplyNewIconVisible();
		
		AdProxy.instance.HideBannerAd(SceneTypeForAd.Loading);
		AdProxy.instance.RefreshBannerAd(SceneTypeForAd.Loading);
	}
	
	
	
	// 매 프레임 호출됨
	void Update()
	{
		// Only TouchReceiveAllow does work: it registers this object as a touch listener once,
		// then moves to Running.
		switch(_state)
		{
		case SceneState.Idle:
			{
				_state = SceneState.DirectionPass;
			}
			break;
			
		case SceneState.DirectionPass:
			{
				// 맵 연출
				// 마을스토리 재생
				
				_state = SceneState.InitComponents;
			}
			break;
			
		case SceneState.InitComponents:
			{
				_state = SceneState.TouchReceiveAllow;
			}
			break;
			
		case SceneState.TouchReceiveAllow:
			{
				CameraUtil.instance.commonTouchInterface.AddListener(this);
				
				_state = SceneState.Running;
			}
			break;
			
		case SceneState.Running:
			{
			}
			break;
		}
		
		
		
		// 물리적 키 처리
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && _gameManager.isAbleTouch)
		{
			if(TownSceneController.m_isBuildingFlag == false)
			{
				// When _stageOpenNormalYG[0] is Open, back always stops any speech and tries to
				// leave town.
				if(_gameManager.currentProfile._stageOpenNormalYG[0] == StageOpenType.Open)
				{
					_townSceneDirector.SpeechStop();
					TryingToTownLeave();
				}
				else 
				{
					// Otherwise the result depends on whether the director has dialog pages.
					// Inside a building whose event icon was the last one lit and which was also
					// the last tapped, back opens the title popup or passes the key to an already
					// open popup; any other building is left through Backward.
					if (_townSceneDirector._totalDialogPage != 0)
					{
						if(!_isFocusOnStreet)
						{
							if(m_NowEventType == m_NowClickType && m_NowEventType != ButtonType.Null)
							{
								if(_gameManager.popupFloating != true)
									ShowTownPopupDialog();
								else
									_gameManager.selectionPopup.BackKeyDown();
							}
							else
							{
								_townSceneDirector.SpeechStop();
								Backward();
							}									
						}
						else
						{
							// On the street, Backward itself opens the title popup; an already
							// floating popup receives the key instead.
							if(_gameManager.popupFloating != true)
								Backward();
							else _gameManager.selectionPopup.BackKeyDown();
						}
					}
					else
					{
						// With no dialog pages, back goes to Backward or to the open popup. The
						// event marker is cleared when it matched the last tapped building, so
						// later presses no longer take the title-popup branch for it.
						if(_gameManager.popupFloating != true)
							Backward();
						else _gameManager.selectionPopup.BackKeyDown();
						
						if(m_NowEventType == m_NowClickType)
							m_NowEventType = ButtonType.Null;
					}
				}
			}
			else if(TownSceneController.m_isBuildingFlag == true)
			{
				TownSceneController.m_isBuildingFlag = false;	
			}
		}
	}
	
	
	
	/// <summary>
	/// Subscribes to every ad listener's onSpendPoint, and OnDisable removes the same handler. The
	/// pair must stay balanced: a handler added twice runs twice per callback.
	/// </summary>
	void OnEnable()
	{
		List<AdListener> list = AdProxy.instance.listeners;
		if(list != null) {
			for(int i = 0, count = list.Count; i < count; i++)
			{
				AdListener listener = list[i];
				if(null != listener) {
					listener.onSpendPoint += OnSpendPoint;
				}
			}
		}
	}
	
	
	
	void OnDisable()
	{
		List<AdListener> list = AdProxy.instance.listeners;
		if(list != null) {
			for(int i = 0, count = list.Count; i < count; i++)
			{
				AdListener listener = list[i];
				if(null != listener) {
					listener.onSpendPoint -= OnSpendPoint;
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// On resume, unless the app is quitting, a coroutine checks whether ad points need fetching.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if(GameManager.QUIT_APP)
			return;
		
		if(!isPause)
		{
			StartCoroutine("CheckTapjoyPoint");
		}
	}
	
	
	
	/// <summary>
	/// Waits 0.1 s after resume. It then requests points only if no spend is already in progress
	/// and the game manager is not flagging an exit pause. The black-market scene type is used, so
	/// OnSpendPoint will show the confirmation popup.
	/// </summary>
	IEnumerator CheckTapjoyPoint()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(!_gameManager.isSpendingAdPoint && !_gameManager.isExitPause)
		{
			GameManager.instance.ShowWaitingPopup();
			
			_gameManager.isSpendingAdPoint = true;
			_gameManager.sceneForAd = SceneTypeForAd.BlackMarket;
			AdProxy.instance.LoadPoint(GameManager.instance.sceneForAd);
		}
	}
	
	
	
	/// <summary>
	/// Refreshes the money display in the forge, pub, barrack and black market controllers,
	/// skipping any that are not present.
	/// </summary>
	public void UpdateMoney()
	{
		if(null != _forgeController) {
			_forgeController.UpdateMoney();
		}
		
		if(null != _pubController) {
			_pubController.UpdateMoney();
		}
		
		if(null != _barrackController) {
			_barrackController.UpdateMoney();
		}
		
		if(null != _blackMarketController) {
			_blackMarketController.UpdateMoney();
		}
	}
	
	/// <summary>
	/// Plays the button sound, hides the yes/no popup and clears popupFloating.
	/// </summary>
	private void HidePopupDialog()
	{
		SoundManager.instance.Play(EffectSoundId.Btn_01);
		_askingPopupDialog.SetActivate(false, false);
		GameManager.instance.popupFloating = false;
	}
	
	/// <summary>
	/// Callback from the yes/no popup. Yes saves and returns to the main scene. Any other answer
	/// restores the signs and back button only when the director has no dialog pages, then restarts
	/// street scrolling. popupFloating is cleared on both paths.
	/// </summary>
	public void PopupButtonDo(PopupButtonType type)
	{
		SoundManager.instance.Play(EffectSoundId.Btn_01);
		
		_askingPopupDialog.SetActivate(false, false);
		
		if(type == PopupButtonType.Yes)
		{
			_gameManager.SaveProfile();
			_gameManager.SceneTransition(new SceneParamData(SceneType.Main, true));
		}
		else
		{
			if (_townSceneDirector._totalDialogPage == 0)
			{
				BuildingSignTurn(true);
				BackButtonController(true);
			}
			
			_defaultFlicker.StartFlicking();
		}
		
		GameManager.instance.popupFloating = false;
	}
	
	public void SetOwnerMissing(OwnerMissing[] ownerMissing)
	{
		if (ownerMissing != null)
		{
			for (int i = 0; i < ownerMissing.Length; i++)
			{
				SetOwnerMissingEachBuilding(ownerMissing[i]._area);
			}
		}
	}
	
	/// <summary>
	/// Maps each owner-missing area to its _ownerHideArray slot and ignores other values; entries
	/// are only ever set to true here.
	/// </summary>
	private void SetOwnerMissingEachBuilding(OwnerHideBuildingType buildingType)
	{
		switch (buildingType)
		{
		case OwnerHideBuildingType.Forge: _ownerHideArray[1] = true; break;
		case OwnerHideBuildingType.Pub: _ownerHideArray[0] = true; break;
		case OwnerHideBuildingType.HallOfFame: _ownerHideArray[2] = true; break;
		case OwnerHideBuildingType.BlackMarket: _ownerHideArray[3] = true; break;
		default: break;
		}
	}
	
	/// <summary>
	/// Shows the left or right arrow when a building with an active event lies outside the visible
	/// range. Camera position plus half the width gives the centre, so the range runs from
	/// CurrentPositionX to CurrentPositionX + 2 × fixedHalfScreenWidth; position 100 and half width
	/// 240 give 100 to 580. Exactly five flags are read, so the array needs at least five entries,
	/// and index i is cast to EventBuildings.
	/// </summary>
	public void SetEventIndicator(bool[] activeRequiredEvents)
	{
		float currentCameraX = _cameraUtil.CurrentPositionX() + _cameraUtil.fixedHalfScreenWidth;
		float screenMinX = currentCameraX - _cameraUtil.fixedHalfScreenWidth;
		float screenMaxX = currentCameraX + _cameraUtil.fixedHalfScreenWidth;
		
		bool showLeft = false;
		bool showRight = false;
		
		int activeRequiredEventsLength = 5;
		_indicatorMinX = -1.0f;
		_indicatorMaxX = -1.0f;
		
		// 이벤트가 발생하는 건물
		for (int i = 0; i < activeRequiredEventsLength; i++)
		{
			if (activeRequiredEvents[i])
			{
				ButtonType type = ButtonType.Null;
				
				switch ((EventBuildings)i)
				{
				case EventBuildings.Barrack: type = ButtonType.Barrack; break;
				case EventBuildings.Forge: type = ButtonType.Forge; break;
				case EventBuildings.HallOfFame: type = ButtonType.HallOfFame; break;
				case EventBuildings.Pub: type = ButtonType.Pub; break;
				case EventBuildings.BlackMarket: type = ButtonType.BlackMarket; break;
				}
				
				if (type != ButtonType.Null)
				{
					Button button = GetButton(type);
					float buildingPositionX = button._transform.position.x;
					
					// 카메라화면 바깥
					if (buildingPositionX < screenMinX)
					{
						// The left side keeps the smallest x: event buildings at 50 and 20 with
						// screenMinX 100 leave _indicatorMinX at 20. The -1 start value marks that
						// nothing has been recorded yet.
						if (_indicatorMinX < 0)
						{
							_indicatorMinX = buildingPositionX;
						}
						else if (buildingPositionX < _indicatorMinX)
						{
							_indicatorMinX = buildingPositionX;
						}
						
						showLeft = true;
					}
					else if (buildingPositionX > screenMaxX)
					{
						// The right side keeps the largest x found beyond the right edge.
						if (buildingPositionX > _indicatorMaxX)
						{
							_indicatorMaxX = buildingPositionX;
						}
						
						showRight = true;
					}
				}
			}
		}
		
		// 이벤트 아이콘이 있지만 화면 바깥에 있는 경우
		if (showLeft)
		{
			// Arrows are only switched on here. CheckIndicatorHide, VisitStreet and WaitDirection
			// are what hide them.
			_eventIconIndicatorLeft.active = true;
		}
		if (showRight)
		{
			_eventIconIndicatorRight.active = true;
		}
	}
	
	/// <summary>
	/// Hides an arrow once the camera has scrolled past the farthest building it pointed to. With
	/// _indicatorMinX at 20, the left arrow goes off as soon as the screen's left edge drops below
	/// 20. The &gt; 0 tests skip a side with no recorded building. It runs when a flick finishes
	/// and when a touch that did not start on a button ends.
	/// </summary>
	private void CheckIndicatorHide()
	{
		float currentCameraX = _cameraUtil.CurrentPositionX() + _cameraUtil.fixedHalfScreenWidth;
		
		float screenMinX = currentCameraX - _cameraUtil.fixedHalfScreenWidth;
		float screenMaxX = currentCameraX + _cameraUtil.fixedHalfScreenWidth;
		
		
		// 이벤트가 발생하는 건물
		if ((_indicatorMinX > 0) && (screenMinX < _indicatorMinX))
		{
			_eventIconIndicatorLeft.active = false;
		}
		if ((_indicatorMaxX > 0) && (screenMaxX > _indicatorMaxX))
		{
			_eventIconIndicatorRight.active = false;
		}
	}
	
	/// <summary>
	/// Clears any held highlight, then asks the director whether leaving is allowed. If so, it
	/// hides the street and loads stage select, at area select when _areaOpenGD is set and at the
	/// YG area otherwise. The transition needs the prologue direction to be complete, else an error
	/// is logged. If leaving is refused, touch listening stops here.
	/// </summary>
	private void TryingToTownLeave()
	{
		if(_hoverButton != null) ButtonVisible(_hoverButton, false);
		
		if (_townSceneDirector.AbleToLeaveTown())
		{
			EnterBuildingElseGate();
			
			if (_gameManager.currentProfile._isProloguePlayed == ProlougeState.DirectionComplete)
			{
				if (_gameManager.currentProfile._areaOpenGD)
				{
					_gameManager.SceneTransition(new StageSelectSceneParamData(SceneType.StageSelect, true, StageSelectAreaType.AreaSelect));
				}
				else
				{
					_gameManager.SceneTransition(new StageSelectSceneParamData(SceneType.StageSelect, true, StageSelectAreaType.YGArea));
				}
			}
			else
			{
				CRLog.Error("Wrong logic.");
				return;
			}
		}
		else
		{
			_commonTouchInterface.RemoveListener(this);
		}
	}
	
	/// <summary>
	/// Runs each time the street is shown after a direction. The title slide plays only the first
	/// time, the arrows are reset before the director re-lights event icons, and the "new" badges
	/// are refreshed.
	/// </summary>
	private void VisitStreet()
	{
		if (!_titleBarMoveOnce)
		{
			_titleBarMoveOnce = true;
			StartCoroutine(TitleShow());
		}
		
		_eventIconIndicatorLeft.active = false;
		_eventIconIndicatorRight.active = false;
		
		_townSceneDirector.SetRequiredEventIcon();
		
		ApplyNewIconVisible();
	}

	/// <summary>
	/// Turning on while inside a building shows only the back button; otherwise every registered
	/// button, signs and HUD alike, is switched to the given state. When ads are available, the
	/// ad-site button is shown only inside the black market.
	/// </summary>
	public void BuildingSignTurn(bool on)
	{
		if (on && _currentBuilding != BuildingType.Street)
		{
			BackButtonController(true);
		}
		else
		{
			for (int i = 0, length = _buttons.Count; i < length; ++i)
			{
				_buttons[i]._transform.gameObject.SetActiveRecursively(on);
			}
		}
		
		if(AdProxy.instance.IsAdAvailable(SceneTypeForAd.BlackMarket))
		{
			if(_currentBuilding == BuildingType.BlackMarket)
			{
				SetActiveAdButtons(true);
			}
			else
			{
				SetActiveAdButtons(false);
			}
		}
	}
	
	public void BackButtonController(bool on)
	{
		_backButton.SetActiveRecursively(on);
	}
	
	private void SetActiveAdButtons(bool on)
	{
		_btnOpenAdSiteObj.SetActiveRecursively(on);
	}
	
	/// <summary>
	/// Entry point for every building change. It hides all buttons and arrows, stops street
	/// scrolling and touch listening, and hides the building UI. It then blacks the screen at once
	/// and clears event icons before the director plays its speech; DirectionPass undoes these
	/// steps afterwards.
	/// </summary>
	public void WaitDirection()
	{
		BuildingSignTurn(false);
		BackButtonController(false);
		SetActiveAdButtons(false);
		
		_defaultFlicker.StopFlicking();
		
		_eventIconIndicatorLeft.active = false;
		_eventIconIndicatorRight.active = false;
		
		_commonTouchInterface.RemoveListener(this);
		
		if (_currentBuildingController != null) 
		{
			_currentBuildingController.HideUI();
		}
		
		BlackIn(0f);
		
		EventIconTurnOff();
		
		_townSceneDirector.PlaySpeechData();
	}
	
	private bool _once; // 플리커 콘텐트 사이즈, direction pass의 BackButtonController에서 사용
	
	/// <summary>
	/// Restores the scene after WaitDirection. The first call sets up the flicker as a horizontal
	/// 1920 by 640 area with this object as listener. On the street or at the gate it resumes
	/// scrolling and runs VisitStreet, and touches are re-registered in every case. Inside a
	/// building the controller's Enter runs unless the owner is missing; then Backward returns to
	/// the street and the final back-button step is skipped.
	/// </summary>
	public void DirectionPass()
	{
		if (!_once) 
		{
			_once = true;
			_defaultFlicker.SetContentSize(1920, 640);
			_defaultFlicker.SetDirection(ScrollingDirection.Horizontal);
			_defaultFlicker.SetListener(this);
			
			BackButtonController(true);
		}
		
		BuildingSignTurn(true);
		
		if (_currentBuilding == BuildingType.Street || _currentBuilding == BuildingType.Gate)
		{
			_defaultFlicker.StartFlicking();
			VisitStreet();
		}
		
		_commonTouchInterface.AddListener(this);
		
		// 건물에 주인이 없는 경우가 상정되어 있어
		// 주인 없는 건물로 이동하던 도중 강제 씬 이탈을 유도할 경우
		// 우회하여 실행하게 되면 문제가 발생할 수 있으니 이 부분의 코드는 옮기지 말 것
		if (_currentBuildingController != null)
		{
			// blockSpeechRun is false here, so this check never starts a block speech.
			if (!IsOwnerMissing(_currentBuilding, false))
			{
				StartBuildingSceneControll();
			}
			else
			{
				Backward();
				return;
			}
		}
		
		BackButtonController(true);
	}
	
	
	
	/// <summary>
	/// BlackIn passes 1.0 and BlackOut passes 0.0 as the second argument of the same ScreenBlackOut
	/// call; WaitDirection uses BlackIn with zero duration.
	/// </summary>
	private void BlackIn(float duration)
	{
		ImageEffect.instance.ScreenBlackOut(duration, 1.0f);
	}
	
	public void BlackOut(float duration)
	{
		ImageEffect.instance.ScreenBlackOut(duration, 0.0f);
	}
	
	
	
	/// <summary>
	/// Needs _currentBuildingController to be set; DirectionPass checks this before calling.
	/// </summary>
	private void StartBuildingSceneControll()
	{
		_currentBuildingController.Enter();
	}
	
	
	
	/// <summary>
	/// Waits 0.4 s, then starts moving the title to height 320 over 0.4 s. Two seconds after that
	/// move starts, it moves the title to 420 over 0.8 s, and CompleteMoving destroys the title at
	/// the end.
	/// </summary>
	IEnumerator TitleShow()
	{
		yield return new WaitForSeconds(0.4f);
		
		TitleMoveTo(false);
		
		yield return new WaitForSeconds(2.0f);
		
		TitleMoveTo(true);
	}
	
	/// <summary>
	/// Only the upward move passes this object and a GameObjectDestroy callback parameter, so
	/// CompleteMoving fires at its end; the downward move has no callback.
	/// </summary>
	private void TitleMoveTo(bool up)
	{
		float duration;
		float height;
		
		if (!up) 
		{
			height = 320.0f;
			duration = 0.4f;
		}
		else 
		{
			height = 420.0f;
			duration = 0.8f;
		}
		
		IEMoveData moveData;
		
		if (up)
		{
			CallbackParamData param = new CallbackParamData(CallbackHandleType.GameObjectDestroy);
			moveData = new IEMoveData(_titleTransform, duration, new Vector3(0.0f, height, 0.0f), 0.0f, true, this, param);
		}
		else
		{
			moveData = new IEMoveData(_titleTransform, duration, new Vector3(0.0f, height, 0.0f), 0.0f, true);
		}
		
		ImageEffect.instance.MoveTo(moveData);
	}
	
	
	
	/// <summary>
	/// Builds _buttons in this order: back, ad site (only when black-market ads are available),
	/// leaderboard (only when available), then the six building signs. Sign sprites get depths 79
	/// (normal), 78 (highlight), 77 (shadow) and 76 (text); HUD buttons use 30 and 29. Only Pub and
	/// HallOfFame get a "new" badge, and Gate has no event sprite.
	/// </summary>
	private void AddButtons()
	{
		_buttons = new List<Button>();

		_backButtonTransform = _mainCameraTransform.Find("BackButton");
		_backButton = backButtonTransform.gameObject;
		SpriteRenderer orgImageRenderer = _backButtonTransform.Find("SpriteOrg").GetComponent<SpriteRenderer>();
		SpriteRenderer selImageRenderer = _backButtonTransform.Find("SpriteSel").GetComponent<SpriteRenderer>();
		orgImageRenderer.depth = 30;
		selImageRenderer.depth = 29;
		_buttons.Add(new Button(ButtonType.BackButton, _backButtonTransform, orgImageRenderer, selImageRenderer, null, null));
		
		// 광고사이트 연결 버튼
		_btnOpenAdSiteTf = _mainCameraTransform.Find("Btn_ConnectAdSite");
		_btnOpenAdSiteObj = _btnOpenAdSiteTf.gameObject;
		SpriteRenderer orgOpenAdSiteImageRenderer = _btnOpenAdSiteTf.Find("SpriteOrg").GetComponent<SpriteRenderer>();
		SpriteRenderer selOpenAdSiteImageRenderer = _btnOpenAdSiteTf.Find("SpriteSel").GetComponent<SpriteRenderer>();
		orgOpenAdSiteImageRenderer.depth = 30;
		selOpenAdSiteImageRenderer.depth = 29;
		
		if(AdProxy.instance.IsAdAvailable(SceneTypeForAd.BlackMarket))
		{
			_buttons.Add(new Button(ButtonType.OpenAdSite, _btnOpenAdSiteTf, orgOpenAdSiteImageRenderer, selOpenAdSiteImageRenderer, null, null));
		}
		// The ad-site object always starts hidden; BuildingSignTurn shows it inside the black
		// market.
		_btnOpenAdSiteObj.SetActiveRecursively(false);
		
		
		// 리더보드 버튼
		_btnShowLeaderboardTf = _mainCameraTransform.Find("Btn_Leaderboard");
		_btnShowLeaderboardObj = _btnShowLeaderboardTf.gameObject;
		SpriteRenderer orgShowLeaderboardImageRenderer = _btnShowLeaderboardTf.Find("SpriteOrg").GetComponent<SpriteRenderer>();
		SpriteRenderer selShowLeaderboardImageRenderer = _btnShowLeaderboardTf.Find("SpriteSel").GetComponent<SpriteRenderer>();
		orgShowLeaderboardImageRenderer.depth = 30;
		selShowLeaderboardImageRenderer.depth = 29;
		
		if(GameCenterAdaptor.instance.isAvailableGameCenter)
		{
			_buttons.Add(new Button(ButtonType.LeaderBoard, _btnShowLeaderboardTf, orgShowLeaderboardImageRenderer, selShowLeaderboardImageRenderer, null, null));
		}
		else
		{
			// When the leaderboard is unavailable, its object is hidden and not registered, so it
			// cannot be tapped.
			_btnShowLeaderboardObj.SetActiveRecursively(false);
		}
		
		
		Transform bldSign = _buildingSigns.transform;
		
		Transform gateTransform = bldSign.Find("Gate");
		SpriteRenderer gateOrg = gateTransform.GetComponent<SpriteRenderer>();
		SpriteRenderer gateSel = gateTransform.Find("Select").GetComponent<SpriteRenderer>();
		BitmapFontTextRenderer gateText = gateTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		BitmapFontTextRenderer gateTextShadow = gateTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		gateOrg.depth = 79; gateSel.depth = 78; gateText.depth = 76; gateTextShadow.depth = 77;
		_buttons.Add(new Button(ButtonType.Gate, gateTransform, gateOrg, gateSel, null, null));
		
		Transform forgeTransform = bldSign.Find("Forge");
		SpriteRenderer forgeOrg = forgeTransform.GetComponent<SpriteRenderer>();
		SpriteRenderer forgeSel = forgeTransform.Find("Select").GetComponent<SpriteRenderer>();
		SpriteRenderer forgeEvent = forgeTransform.Find("Event").GetComponent<SpriteRenderer>();
		BitmapFontTextRenderer forgeText = forgeTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		BitmapFontTextRenderer forgeTextShadow = forgeTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		forgeOrg.depth = 79; forgeSel.depth = 78; forgeText.depth = 76; forgeTextShadow.depth = 77;
		_buttons.Add(new Button(ButtonType.Forge, forgeTransform, forgeOrg, forgeSel, forgeEvent, null));
		
		Transform pubTransform = bldSign.Find("Pub");
		SpriteRenderer pubOrg = pubTransform.GetComponent<SpriteRenderer>();
		SpriteRenderer pubSel = pubTransform.Find("Select").GetComponent<SpriteRenderer>();
		SpriteRenderer pubEvent = pubTransform.Find("Event").GetComponent<SpriteRenderer>();
		SpriteRenderer pubNew = pubTransform.Find("New").GetComponent<SpriteRenderer>();
		BitmapFontTextRenderer pubText = pubTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		BitmapFontTextRenderer pubTextShadow = pubTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		pubOrg.depth = 79; pubSel.depth = 78; pubText.depth = 76; pubTextShadow.depth = 77;
		_buttons.Add(new Button(ButtonType.Pub, pubTransform, pubOrg, pubSel, pubEvent, pubNew));
		
		Transform barrackTransform = bldSign.Find("Barrack");
		SpriteRenderer barrackOrg = barrackTransform.GetComponent<SpriteRenderer>();
		SpriteRenderer barrackSel = barrackTransform.Find("Select").GetComponent<SpriteRenderer>();
		SpriteRenderer barrackEvent = barrackTransform.Find("Event").GetComponent<SpriteRenderer>();
		BitmapFontTextRenderer barrackText = barrackTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		BitmapFontTextRenderer barrackTextShadow = barrackTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		barrackOrg.depth = 79; barrackSel.depth = 78; barrackText.depth = 76; barrackTextShadow.depth = 77;
		_buttons.Add(new Button(ButtonType.Barrack, barrackTransform, barrackOrg, barrackSel, barrackEvent, null));
		
		Transform hallOfFameTransform = bldSign.Find("HallOfFame");
		SpriteRenderer hallOfFameOrg = hallOfFameTransform.GetComponent<SpriteRenderer>();
		SpriteRenderer hallOfFameSel = hallOfFameTransform.Find("Select").GetComponent<SpriteRenderer>();
		SpriteRenderer hallOfFameEvent = hallOfFameTransform.Find("Event").GetComponent<SpriteRenderer>();
		SpriteRenderer hallOfFameNew = hallOfFameTransform.Find("New").GetComponent<SpriteRenderer>();
		BitmapFontTextRenderer hallOfFameText = hallOfFameTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		BitmapFontTextRenderer hallOfFameTextShadow = hallOfFameTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		hallOfFameOrg.depth = 79; hallOfFameSel.depth = 78; hallOfFameText.depth = 76; hallOfFameTextShadow.depth = 77;
		_buttons.Add(new Button(ButtonType.HallOfFame, hallOfFameTransform, hallOfFameOrg, hallOfFameSel, hallOfFameEvent, hallOfFameNew));

		Transform blackMarketTransform = bldSign.Find("BlackMarket");
		SpriteRenderer blackMarketOrg = blackMarketTransform.GetComponent<SpriteRenderer>();
		SpriteRenderer blackMarketSel = blackMarketTransform.Find("Select").GetComponent<SpriteRenderer>();
		SpriteRenderer blackMarketEvent = blackMarketTransform.Find("Event").GetComponent<SpriteRenderer>();
		BitmapFontTextRenderer blackMarketText = blackMarketTransform.Find("Text").GetComponent<BitmapFontTextRenderer>();
		BitmapFontTextRenderer blackMarketTextShadow = blackMarketTransform.Find("TextShadow").GetComponent<BitmapFontTextRenderer>();
		blackMarketOrg.depth = 79; blackMarketSel.depth = 78; blackMarketText.depth = 76; blackMarketTextShadow.depth = 77;
		_buttons.Add(new Button(ButtonType.BlackMarket, blackMarketTransform, blackMarketOrg, blackMarketSel, blackMarketEvent, null));
	}
	
	/// <summary>
	/// True when at least one achievement is in the Clear state; this drives the HallOfFame badge.
	/// </summary>
	private bool IsHaveNewAchievement()
	{
		for(int i = 0, length = AchievementManager.instance.achievementDataList.Count; i < length; ++i) {
			BaseAchievementData data = AchievementManager.instance.achievementDataList[i];
			if(data.achievementState == AchievementStateType.Clear) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when any mercenary hirable flag is set; ClearMercAlarm resets them all when the pub is
	/// tapped.
	/// </summary>
	private bool IsHaveNewMercAlarm()
	{
		for (int i = 0, length = _gameManager.currentProfile._mercenariesHirableAlarm.Length; i < length; ++i) {
			if(_gameManager.currentProfile._mercenariesHirableAlarm[i]) return true;
		}
		return false;
	}
	
	private void ClearMercAlarm()
	{
		for(int i = 0, length = _gameManager.currentProfile._mercenariesHirableAlarm.Length; i < length; ++i) {
			_gameManager.currentProfile._mercenariesHirableAlarm[i] = false;
		}
	}
	
	/// <summary>
	/// Sets the HallOfFame and Pub badges from the two checks; buttons without a badge sprite are
	/// skipped.
	/// </summary>
	public void ApplyNewIconVisible()
	{
		bool newAchievement = false;
		bool newMercAlarm = false;
		
		if(IsHaveNewAchievement()) {
			newAchievement = true;
		}
		
		if(IsHaveNewMercAlarm()) {
			newMercAlarm = true;
		}
		
		Button[] btns = _buttons.ToArray();
		for(int i = 0, length = btns.Length; i < length; ++i) {
			if(btns[i]._type == ButtonType.HallOfFame && btns[i]._newRenderer != null) {
				btns[i]._newRenderer.visible = newAchievement;
			}
			else if(btns[i]._type == ButtonType.Pub && btns[i]._newRenderer != null) {
				btns[i]._newRenderer.visible = newMercAlarm;
			}
		}
	}
	
	/// <summary>
	/// Shows the event sprite on the given building's sign and records it in m_NowEventType for the
	/// back-key logic. Street, Gate and any other type map to Null and do nothing.
	/// </summary>
	public void EventIconTurnOn(BuildingType buildingType)
	{
		Button[] btns = _buttons.ToArray();
		int btnLength = btns.Length;
		
		ButtonType btnType = ButtonType.Null;
		
		switch(buildingType) {
		case BuildingType.Barrack:
			Debug.Log("Barrack");
			btnType = ButtonType.Barrack;
			break;
		case BuildingType.Forge:
			Debug.Log("Forge");
			btnType = ButtonType.Forge;
			break;
		case BuildingType.HallOfFame:
			Debug.Log("HallOfFame");
			btnType = ButtonType.HallOfFame;
			break;
		case BuildingType.Pub:
			Debug.Log("Pub");
			btnType = ButtonType.Pub;
			break;
		case BuildingType.BlackMarket:
			Debug.Log("BlackMarket");
			btnType = ButtonType.BlackMarket;
			break;
		}
		
		if(btnType == ButtonType.Null) return;
		
		for(int i = 0; i < btnLength; i++) {
			if(btns[i]._type == btnType) {
				btns[i]._eventRenderer.visible = true;
				
				m_NowEventType = btnType;
			}
		}
	}
	
	/// <summary>
	/// Hides every event sprite; buttons without one are skipped.
	/// </summary>
	private void EventIconTurnOff()
	{
		Button[] btns = _buttons.ToArray();
		int btnLength = btns.Length;
		
		for(int i = 0; i < btnLength; i++) {
			if(btns[i]._eventRenderer != null) btns[i]._eventRenderer.visible = false;
		}
	}
	
	/// <summary>
	/// Touch handler, where transform is the object under the touch or null. Began remembers the
	/// button touched, Move keeps the highlight only while the finger stays on that button, and End
	/// acts only when the release is on the starting button. Pressing Forge, dragging onto Pub and
	/// releasing nulls _hoverButton during the move, so nothing is entered; on the street the
	/// selection resets to Street.
	/// </summary>
	public void PressedButton(Vector3 position, TouchState state, Transform transform)
	{
		if (_buttons == null)
			return;
		
		switch (state)
		{
		case TouchState.Began:
			{
				_hoverStartButton = _hoverButton = null;
				
				if (transform != null)
				{
					_pressed = true;
					
					_hoverStartButton = _hoverButton = GetButton(transform);
					
					ButtonController();
				}
			}
			break;
			
		case TouchState.Move:
			{
				if (!_pressed)
					return;
					
				if (transform != null)
				{
					_hoverButton = GetButton(transform);
					
					if (_hoverButton != _hoverStartButton)
					{
						_hoverButton = null;
					}
					
					ButtonController();
				}
				else
				{
					_hoverButton = null;			
				}
				
				ButtonController();
			}
			break;
			
		case TouchState.End:
			{
				// A touch that did not begin on a button was a street drag, so the arrows are
				// re-checked.
				if (!_pressed)
				{
					CheckIndicatorHide();
					return;
				}
					
				ButtonVisible(_hoverButton, false);
				_pressed = false;
				
				if (_hoverButton != null && _hoverButton == _hoverStartButton)
				{
					switch (_hoverButton._type)
					{
					// The back button acts at once, without the street-focus check below.
					case ButtonType.BackButton:
						{
							Backward();
							return;
						}
						
					case ButtonType.Barrack:
						{
							_selectBuilding = BuildingType.Barrack;
						}
						break;
						
					case ButtonType.Forge:
						{
							_selectBuilding = BuildingType.Forge;
						}
						break;
						
					case ButtonType.Gate:
						{
							_selectBuilding = BuildingType.Gate;
						}
						break;
						
					case ButtonType.HallOfFame:
						{
							_selectBuilding = BuildingType.HallOfFame;
						}
						break;
						
					case ButtonType.Pub:
						{
							_selectBuilding = BuildingType.Pub;
						}
						break;
						
					case ButtonType.BlackMarket:
						{
							_selectBuilding = BuildingType.BlackMarket;
						}
						break;
						
					// Ad-site and leaderboard act immediately and return, so they never change
					// _selectBuilding. The ad scene type is BlackMarket only while inside it and
					// None everywhere else.
					case ButtonType.OpenAdSite:
						{
							SoundManager.instance.Play(EffectSoundId.Btn_01);
							GameManager.instance.isOpenedAdSite = true;

							SceneTypeForAd sceneTypeForAd = SceneTypeForAd.None;
							if(_currentBuilding == BuildingType.BlackMarket)
							{
								sceneTypeForAd = SceneTypeForAd.BlackMarket;
							}
							
							GameManager.instance.sceneForAd = sceneTypeForAd;
							AdProxy.instance.OpenAdSite(sceneTypeForAd);
						}
						return;
						
					case ButtonType.LeaderBoard:
						{
							SoundManager.instance.Play(EffectSoundId.Btn_01);
							GameCenterAdaptor.instance.ShowLeaderboard();
						}
						return;
						
					default: // ButtonType.Null
						{
							return;
						}
					}
					
					// Building taps are ignored unless the street is showing, though
					// _selectBuilding has already been set above.
					if (!_isFocusOnStreet)
						return;
					
					if (_selectBuilding != BuildingType.Street)
					{
						EnterBuilding();
					}
					else 
					{
						_hoverStartButton = _hoverButton = null;
					}
				}
				else
				{
					if (!_isFocusOnStreet)
						return;
					
					_selectBuilding = BuildingType.Street;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Shows the hovered button's highlight; for every other button it stops any fade on the
	/// highlight sprite and hides it.
	/// </summary>
	protected void ButtonController()
	{
		if (_hoverButton != null)
		{
			ButtonVisible(_hoverButton, true);
		}
		
		Button[] btns = _buttons.ToArray();
		for(int i = 0, length = btns.Length; i < length; i++) {
			if(btns[i] != _hoverButton) {
				ImageEffect.instance.StopFade(btns[i]._selRenderer);
				ButtonVisible(btns[i], false);
			}
		}
	}
	
	/// <summary>
	/// Hides the street and all signs and drops street focus; shared by building entry and leaving
	/// town.
	/// </summary>
	private void EnterBuildingElseGate()
	{
		_isFocusOnStreet = false;
		_bgStreet.SetActiveRecursively(false);
		_buildingSigns.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Maps a building to its owner-hide type. Barrack, Gate and Street have none and are never
	/// reported missing.
	/// </summary>
	private bool IsOwnerMissing(BuildingType buildingType, bool blockSpeechRun)
	{
		OwnerHideBuildingType ownerHideBuildingType;
		
		switch (buildingType)
		{
		case BuildingType.Forge: ownerHideBuildingType = OwnerHideBuildingType.Forge; break;
		case BuildingType.Pub: ownerHideBuildingType = OwnerHideBuildingType.Pub; break;
		case BuildingType.HallOfFame: ownerHideBuildingType = OwnerHideBuildingType.HallOfFame; break;
		case BuildingType.BlackMarket: ownerHideBuildingType = OwnerHideBuildingType.BlackMarket; break;
		default: return false;
		}
		
		return IsOwnerMissing(ownerHideBuildingType, blockSpeechRun);
	}
	
	/// <summary>
	/// Reports whether the building's owner is absent. After the event override below, the game
	/// manager's ownerMissingArray is scanned; on a match the entry's block speech starts when
	/// blockSpeechRun is true. A null array means no owner is missing.
	/// </summary>
	private bool IsOwnerMissing(OwnerHideBuildingType ownerHideBuildingType, bool blockSpeechRun)
	{
		BuildingType buildingType;

		switch (ownerHideBuildingType)
		{
		case OwnerHideBuildingType.Forge: buildingType = BuildingType.Forge; break;
		case OwnerHideBuildingType.HallOfFame: buildingType = BuildingType.HallOfFame; break;
		case OwnerHideBuildingType.Pub: buildingType = BuildingType.Pub; break;
		case OwnerHideBuildingType.BlackMarket: buildingType = BuildingType.BlackMarket; break;
		default: return false;
		}
		
		// 마을 대화 중에 강제 전환되어 들어오는 논리가 적용되어 있으므로
		// 해당 건물에 대화가 있는 경우 본래 대화를 실행합니다.
		if (_townSceneDirector.IsHaveEvent(buildingType))
		{
			return false;
		}
		
		OwnerMissing[] ownerMissing = _gameManager.ownerMissingArray;
		
		if (ownerMissing != null)
		{
			for (int i = 0; i < ownerMissing.Length; i++)
			{
				if (ownerMissing[i]._area == ownerHideBuildingType)
				{
					if (blockSpeechRun)
						_townSceneDirector.BlockSpeechStart(ownerMissing[i]._blockSpeech);
					
					return true;
				}
			}
		}
		
		return false;	
	}
	
	/// <summary>
	/// Stops and removes the title if it may still be shown and records the tapped building in
	/// m_NowClickType. Buildings with an owner return early when it is missing, leaving
	/// _currentBuilding unchanged. Otherwise it hides the street, shows the backdrop, sets the
	/// controller, logs the visit and starts the direction; the controller's Enter comes later from
	/// DirectionPass. Gate leaves town instead.
	/// </summary>
	private void EnterBuilding()
	{
		SoundManager.instance.Play(EffectSoundId.Btn_01);
		if (_titleBarMoveOnce && _titleTransform != null)
		{
			ImageEffect.instance.StopMoving(_titleTransform);
			Destroy(_titleTransform.gameObject);
			_titleTransform = null;
		}

		_flurryParam.Clear ();
		
		_flurryParam.Add("BuildingType", _selectBuilding.ToString());
		
		switch (_selectBuilding)
		{
		case BuildingType.Barrack:
			{
				m_NowClickType = ButtonType.Barrack;
				
				EnterBuildingElseGate();
				_bgBarrack.SetActiveRecursively(true);
				
				_currentBuildingController = _barrackController;
								
				CRFlurryManager.instance.LogEvent("ComingInBuilding", _flurryParam, false);
				CRFlurryManager.instance.LogEvent(_selectBuilding.ToString(), true);
			}
			break;
			
		case BuildingType.Forge:
			{
				m_NowClickType = ButtonType.Forge;
				if (IsOwnerMissing(OwnerHideBuildingType.Forge, true))
				{
					return;
				}
				
				EnterBuildingElseGate();
				_bgForge.SetActiveRecursively(true);
				
				_currentBuildingController = _forgeController;
				
				CRFlurryManager.instance.LogEvent("ComingInBuilding", _flurryParam, false);
				CRFlurryManager.instance.LogEvent(_selectBuilding.ToString(), true);
			}
			break;
			
		case BuildingType.HallOfFame:
			{
				m_NowClickType = ButtonType.HallOfFame;
				if (IsOwnerMissing(OwnerHideBuildingType.HallOfFame, true))
				{
					return;
				}
				
				EnterBuildingElseGate();
				_bgHallOfFame.SetActiveRecursively(true);
				
				_currentBuildingController = _hallOfFameController;
				
				CRFlurryManager.instance.LogEvent("ComingInBuilding", _flurryParam, false);
				CRFlurryManager.instance.LogEvent(_selectBuilding.ToString(), true);
			}
			break;
			
		case BuildingType.Pub:
			{
				m_NowClickType = ButtonType.Pub;
				// Pub alarms are cleared before the owner check, so even a blocked visit clears
				// the badge state.
				ClearMercAlarm();
				
				if (IsOwnerMissing(OwnerHideBuildingType.Pub, true))
				{
					return;
				}
				
				EnterBuildingElseGate();
				_bgPub.SetActiveRecursively(true);
				
				_currentBuildingController = _pubController;
				
				// 술집 방문횟수 누적 
				_gameManager.commonSaveData._pubVisitCount++;
				AchievementManager.instance.CheckBuildingVisitCount();
				CRLog.Log("NEW ACHIEVEMENT [Drunken Mercenary]");				
				
				CRFlurryManager.instance.LogEvent("ComingInBuilding", _flurryParam, false);
				CRFlurryManager.instance.LogEvent(_selectBuilding.ToString(), true);
			}
			break;
			
		case BuildingType.BlackMarket:
			{
				m_NowClickType = ButtonType.BlackMarket;
				
				if (IsOwnerMissing(OwnerHideBuildingType.BlackMarket, true))
				{
					return;
				}

				EnterBuildingElseGate();
				_bgBlackMarket.SetActiveRecursively(true);

				_currentBuildingController = _blackMarketController;
				
				CRFlurryManager.instance.LogEvent("ComingInBuilding", _flurryParam, false);
				CRFlurryManager.instance.LogEvent(_selectBuilding.ToString(), true);
			}
			break;
			
		case BuildingType.Gate:
			{
				TryingToTownLeave();
				return;
			}
		}
		
		// _currentBuilding changes only here, after the owner check has passed.
		_currentBuilding = _selectBuilding;
		WaitDirection();
	}
	
	/// <summary>
	/// Saves, then opens the title selection popup; used by the back key inside a building with a
	/// pending event.
	/// </summary>
	private void ShowTownPopupDialog() 
	{
		GameManager.instance.SaveProfile();
		
		_gameManager.ShowSelectionPopup(SelectionPopupType.Title);
		GameManager.instance.popupFloating = true;
		
		TownSceneController.m_isSpeechDelay = true;
	}
	
	/// <summary>
	/// On the street this opens the title popup instead of leaving. Inside a building it does
	/// nothing while the controller is not returnable. Otherwise it hides the backdrop, ends the
	/// timed analytics event, calls Leave, restores the street and signs, resets both building
	/// fields to Street and runs WaitDirection. Barrack also triggers the special-entry achievement
	/// check.
	/// </summary>
	private void Backward()
	{
		SoundManager.instance.Play(EffectSoundId.Btn_01);
		
		GameManager.instance.SaveProfile();
		
		if (_isFocusOnStreet)
		{
			_gameManager.ShowSelectionPopup(SelectionPopupType.Title);
			GameManager.instance.popupFloating = true;
			
			TownSceneController.m_isSpeechDelay = true;
			return;
		}
		
		if (!_currentBuildingController.returnable)
		{
			return;
		}
		
		switch (_selectBuilding) 
		{
		case BuildingType.Barrack: 
			_bgBarrack.SetActiveRecursively(false);
			AchievementManager.instance.CheckSpecialEntry();
			CRFlurryManager.instance.EndTimedEvent(_selectBuilding.ToString()); 
			break;
		case BuildingType.Forge: 
			_bgForge.SetActiveRecursively(false); 
			CRFlurryManager.instance.EndTimedEvent(_selectBuilding.ToString()); 
			break;
		case BuildingType.HallOfFame: 
			_bgHallOfFame.SetActiveRecursively(false); 
			CRFlurryManager.instance.EndTimedEvent(_selectBuilding.ToString()); 
			break;
		case BuildingType.Pub: 
			_bgPub.SetActiveRecursively(false); 
			CRFlurryManager.instance.EndTimedEvent(_selectBuilding.ToString()); 
			break;
		case BuildingType.BlackMarket: 
			_bgBlackMarket.SetActiveRecursively(false); 
			CRFlurryManager.instance.EndTimedEvent(_selectBuilding.ToString()); 
			break;
		}
		
		_currentBuildingController.Leave();
		_currentBuildingController = null;
		
		_bgStreet.SetActiveRecursively(true);
		
		_buildingSigns.SetActiveRecursively(true);
		
		_currentBuilding = _selectBuilding = BuildingType.Street;
		
		_isFocusOnStreet = true;
		
		WaitDirection();
	}
	
	/// <summary>
	/// Linear search returning the first button of that type, or null when it was not registered,
	/// as with an unavailable ad site or leaderboard.
	/// </summary>
	private Button GetButton(ButtonType type)
	{
		Button[] btns = _buttons.ToArray();
		for(int i = 0, length = btns.Length; i < length; i++) {
			if(btns[i]._type == type) {
				return btns[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Matches by transform reference and returns null when the touched object is not a registered
	/// button.
	/// </summary>
	private Button GetButton(Transform transform)
	{
		Button[] btns = _buttons.ToArray();
		for(int i = 0, length = btns.Length; i < length; i++) {
			if(btns[i]._transform == transform) {
				return btns[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Toggles only the highlight sprite. The back button's highlight is left alone while the
	/// current building cannot be left, matching Backward's returnable check.
	/// </summary>
	private void ButtonVisible(Button button, bool on)
	{
		if (button == null
		    || (button._type == ButtonType.BackButton
		    && _currentBuildingController != null
		    && !_currentBuildingController.returnable))
		{
			return;
		}
	
		if (on) {
			button._selRenderer.visible = true;
		} else {
			button._selRenderer.visible = false;
		}
	}
	
	// 페이드 완료
	public void CompleteFading(CallbackParamData param)
	{
	}
	
	// 블링킹 완료
	public void CompleteBlinking(CallbackParamData param)
	{
	}
	
	// 줌인,줌아웃 완료
	public void CompleteZooming(CallbackParamData param)
	{
	}
	
	// 무빙 완료
	public void CompleteMoving(CallbackParamData param)
	{
		// Fired at the end of the title's upward move and destroys the title; the null check
		// covers a title already removed by EnterBuilding.
		if (_titleTransform != null)
		{
			ImageEffect.instance.StopMoving(_titleTransform);
			Destroy(_titleTransform.gameObject);
			_titleTransform = null;
		}
	}
	
	// 로테이팅 완료
	public void CompleteRotating(CallbackParamData param)
	{
	}
	
	// 스케일링 완료
	public void CompleteScaling(CallbackParamData param)
	{
	}
	
	// 블랙아웃 완료
	public void CompleteBlackOut(CallbackParamData param)
	{
	}
	
	// 화이트아웃 완료
	public void CompleteWhiteOut(CallbackParamData param)
	{
	}
	
	// 텍스트 엘레베이터 완료
	public void CompleteTextElevator(CallbackParamData param)
	{
	}
	
	// 넘버 엘레베이터 완료
	public void CompleteNumberElevator(CallbackParamData param)
	{
	}
	
	// 플리커 콘텐트 이동 완료
	public void FlickingComplete()
	{
		// 플리커가 움직이고 나서 화면에 보이는 오브젝트들이 판단되기 때문에 움직였을 때에 판단함
		CheckIndicatorHide();
	}
	
	// 스펀 포인트 완료
	private void OnSpendPoint()
	{
		// Adds the game manager's spendedPoint to the saved currency and saves. The confirmation
		// popup appears only for black-market point requests, and clearing isSpendingAdPoint at
		// the end lets the resume coroutine request points again.
		GameManager.instance.HideWaitingPopup();
			
		GameManager.instance.commonSaveData._ownSefirahs += GameManager.instance.spendedPoint; 
		GameManager.instance.SaveProfile();
		
		if(GameManager.instance.sceneForAd == SceneTypeForAd.BlackMarket)
		{
			GameManager.instance.ShowConfirmationPopup(ConfirmationPopupType.SpendAdPoint);
		}
		
		UpdateMoney();
		GameManager.instance.isSpendingAdPoint = false;
		
	}

}
