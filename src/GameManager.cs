using UnityEngine;
using EasyMotion2D;

/// <summary>
/// One instance for the whole run, made on first use and kept across scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static bool QUIT_APP = false;

	private static GameManager _instance = null;

	// The keys of the saves in the stored prefs.
	private const string COMMON_SAVE_KEY = "CommonSaveData";
	private const string PROFILE_KEY = "PlayerProfile";

	private CommonSaveData _commonSaveData = null;
	private PlayerProfile _currentProfile = null;
	private BuildingType _townSceneArea = BuildingType.Street;
	private SceneParamData _sceneParam = null;
	private PopupDialog _selectionPopup = null;
	private MessagePopup _waitingPopup = null;
	private MessagePopup _confirmationPopup = null;
	private OwnerMissing[] _ownerMissingArray = null;
	private SceneTypeForAd _sceneForAd = SceneTypeForAd.None;
	private int _spendedPoint = 0;
	private bool _isAbleTouch = true;
	private bool _isExitPause = false;
	private bool _isOpenedAdSite = false;
	private bool _isSpendingAdPoint = false;
	private bool _popupFloating = false;

	#region properties
	public static GameManager instance
	{
		get
		{
			if( _instance == null )
			{
				new GameObject("GameManager", typeof(GameManager));
			}
			return _instance;
		}
	}

	public int commonSaveDataVersion
	{
		get { return 3; }
	}

	public CommonSaveData commonSaveData
	{
		get { return _commonSaveData; }
	}

	public PlayerProfile currentProfile
	{
		get { return _currentProfile; }
	}

	public BuildingType townSceneArea
	{
		get { return _townSceneArea; }
	}

	public BitmapFont LanguageFont
	{
		get { return (BitmapFont)Resources.Load("Fonts/" + _commonSaveData._language, typeof(BitmapFont)); }
	}

	public PopupDialog selectionPopup
	{
		get { return _selectionPopup; }
	}

	public OwnerMissing[] ownerMissingArray
	{
		get { return _ownerMissingArray; }
		set { _ownerMissingArray = value; }
	}

	public SceneTypeForAd sceneForAd
	{
		get { return _sceneForAd; }
		set { _sceneForAd = value; }
	}

	public int spendedPoint
	{
		get { return _spendedPoint; }
		set { _spendedPoint = value; }
	}

	public bool isAbleTouch
	{
		get { return _isAbleTouch; }
		set { _isAbleTouch = value; }
	}

	public bool isExitPause
	{
		get { return _isExitPause; }
		set { _isExitPause = value; }
	}

	public bool isOpenedAdSite
	{
		get { return _isOpenedAdSite; }
		set { _isOpenedAdSite = value; }
	}

	public bool isSpendingAdPoint
	{
		get { return _isSpendingAdPoint; }
		set { _isSpendingAdPoint = value; }
	}

	public bool popupFloating
	{
		get { return _popupFloating; }
		set { _popupFloating = value; }
	}
	#endregion

	#region unity methods
	// The instance is set first: new CommonSaveData() reads GameManager.instance.
	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);

		_commonSaveData = Prefs.Load<CommonSaveData>(COMMON_SAVE_KEY);
		if( _commonSaveData == null )
		{
			// A new save starts with the sound and the music on.
			_commonSaveData = new CommonSaveData();
			_commonSaveData._sound = OnOffType.On;
			_commonSaveData._music = OnOffType.On;
		}
		else if( !_commonSaveData.IsLastestVersion() )
		{
			_commonSaveData.UpdateData();
		}

		_currentProfile = Prefs.Load<PlayerProfile>(PROFILE_KEY);
		if( _currentProfile == null )
		{
			_currentProfile = new PlayerProfile();
		}

		IAPAdaptor.instance.Init();
		AdProxy.instance.Init();

		foreach( AdListener listener in AdProxy.instance.listeners )
		{
			listener.onLoadPoint += OnLoadPoint;
			listener.onFailToLoadPoint += OnEndSpendingAdPoint;
			listener.onFailToSpendPoint += OnEndSpendingAdPoint;
		}
	}

	void OnApplicationQuit()
	{
		QUIT_APP = true;
	}
	#endregion

	#region public methods
	public void SaveProfile()
	{
		Prefs.Save(COMMON_SAVE_KEY, _commonSaveData);
		Prefs.Save(PROFILE_KEY, _currentProfile);
	}

	// The scene changes at the end of the frame; the param stays for the next scene.
	public void SceneTransition(SceneParamData param)
	{
		_sceneParam = param;
		TownSceneParamData townParam = param as TownSceneParamData;
		_townSceneArea = (townParam != null) ? townParam.building : BuildingType.Street;
		Application.LoadLevel(param.sceneType.ToString());
	}

	public void ShowWaitingPopup()
	{
		HideWaitingPopup();
		_waitingPopup = new MessagePopup("WaitingPopup", TextManager.GetText("Popup_Waiting"), false, PopupParent());
	}

	public void HideWaitingPopup()
	{
		if( _waitingPopup != null )
		{
			_waitingPopup.ReleaseSelf();
			_waitingPopup = null;
		}
	}

	// The title popup answers the town's controller: Yes leaves for Main, No resumes. While it is
	// open, the town's signs and back button are hidden and the street does not scroll.
	public void ShowSelectionPopup(SelectionPopupType type)
	{
		if( _selectionPopup != null )
		{
			_selectionPopup.ReleaseSelf();
		}
		TownSceneController town = (TownSceneController)Object.FindObjectOfType(typeof(TownSceneController));
		_selectionPopup = new PopupDialog(new Rect(-300.0f, -200.0f, 600.0f, 400.0f), PopupDialogType.YesNo, PopupParent());
		_selectionPopup.SetTownSceneController(town);
		_selectionPopup.SetActivate(true, false);
		town.BuildingSignTurn(false);
		Camera.main.GetComponent<DefaultFlicker>().StopFlicking();
	}

	// The points just spent, closed by a tap.
	public void ShowConfirmationPopup(ConfirmationPopupType type)
	{
		if( _confirmationPopup != null )
		{
			_confirmationPopup.ReleaseSelf();
		}
		string text = string.Format(TextManager.GetText("Popup_SpendAdPoint"), _spendedPoint);
		_confirmationPopup = new MessagePopup("ConfirmationPopup", text, true, PopupParent());
	}
	#endregion

	#region private methods
	// Popups move with the camera when there is one.
	private Transform PopupParent()
	{
		Camera camera = Camera.main;
		return (camera != null) ? camera.transform : null;
	}

	// The ad-point chain: the points loaded are spent at once; onSpendPoint is the town's.
	private void OnLoadPoint()
	{
		int point = AdProxy.instance.GetTotalPoint(_sceneForAd);
		if( point > 0 )
		{
			_spendedPoint = point;
			AdProxy.instance.SpendPoint(_sceneForAd, point);
		}
		else
		{
			OnEndSpendingAdPoint();
		}
	}

	private void OnEndSpendingAdPoint()
	{
		_isSpendingAdPoint = false;
		HideWaitingPopup();
	}
	#endregion
}
