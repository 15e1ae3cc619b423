using UnityEngine;
using EasyMotion2D;

/// <summary>
/// One instance for the whole run, made on first use and kept across scene loads.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static bool QUIT_APP = false;

	private static GameManager _instance = null;

	private CommonSaveData _commonSaveData = null;
	private PlayerProfile _currentProfile = null;
	private BuildingType _townSceneArea = BuildingType.Street;
	private SceneParamData _sceneParam = null;
	private PopupDialog _selectionPopup = null;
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
		get { throw new System.NotImplementedException("issue 3"); }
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
		get { throw new System.NotImplementedException("issue 3"); }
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

	#region public methods
	public void SaveProfile()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SceneTransition(SceneParamData param)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void ShowWaitingPopup()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void HideWaitingPopup()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void ShowSelectionPopup(SelectionPopupType type)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void ShowConfirmationPopup(ConfirmationPopupType type)
	{
		throw new System.NotImplementedException("issue 3");
	}
	#endregion
}
