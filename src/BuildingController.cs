using UnityEngine;
using EasyMotion2D;

/// <summary>
/// On the camera: one building's inside. Its display, BG_Buildings/(name)/Display, shows the
/// player's gold and paid currency while the player is inside.
/// </summary>
public class BuildingController : MonoBehaviour
{
	private GameObject _display;
	private BitmapFontTextRenderer _goldText;
	private BitmapFontTextRenderer _sefirahText;

	#region properties
	// Nothing inside a building keeps the player there, so back always leaves.
	public bool returnable
	{
		get { return true; }
	}

	// The building's object under BG_Buildings.
	protected virtual string buildingName
	{
		get { return null; }
	}
	#endregion

	void Awake()
	{
		_display = transform.Find("BG_Buildings/" + buildingName + "/Display").gameObject;
		_goldText = _display.transform.Find("Gold").GetComponent<BitmapFontTextRenderer>();
		_sefirahText = _display.transform.Find("Sefirah").GetComponent<BitmapFontTextRenderer>();
	}

	#region public methods
	public void Enter()
	{
		UpdateMoney();
		_display.SetActiveRecursively(true);
	}

	public void Leave()
	{
		HideUI();
	}

	public void HideUI()
	{
		_display.SetActiveRecursively(false);
	}

	public void UpdateMoney()
	{
		CommonSaveData save = GameManager.instance.commonSaveData;
		_goldText.text = save._ownGolds.ToString();
		_sefirahText.text = save._ownSefirahs.ToString();
	}

	// Called once for the current building and once more for its own field: both drop references.
	public void ReleaseSelf()
	{
		_display = null;
		_goldText = null;
		_sefirahText = null;
	}
	#endregion
}
