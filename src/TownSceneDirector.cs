using UnityEngine;
using EasyMotion2D;
using System.Collections.Generic;

/// <summary>
/// On the camera: the town's speeches, from Town/SpeechData (id, building or "-" for a speech that
/// is no building's event, 1 when it must be heard before leaving town, the pages' text keys). A
/// building's speech is pending until played; a played one is kept in the profile. Pages advance
/// on touch; when the speech ends, or when there is none, the screen fades back and the scene
/// takes over again (DirectionPass).
/// </summary>
public class TownSceneDirector : MonoBehaviour, ITouchInterface
{
	private const string LEAVE_REFUSED_SPEECH = "Gate_Refuse";
	private const string NO_BUILDING = "-";
	private const float FADE_DURATION = 0.5f;

	private class Speech
	{
		public string _id;
		public string _building;
		public bool _required;
		public string[] _pages;
	}

	// Pages of the speech playing; 0 = none.
	public int _totalDialogPage = 0;

	private List<Speech> _speeches;
	private Speech _speech;
	private int _page;
	private BitmapFontTextRenderer _speechText;
	private TownSceneController _townSceneController;

	#region properties
	private TownSceneController townSceneController
	{
		get
		{
			if (_townSceneController == null)
			{
				_townSceneController = (TownSceneController)FindObjectOfType(typeof(TownSceneController));
			}
			return _townSceneController;
		}
	}
	#endregion

	void Awake()
	{
		_speeches = new List<Speech>();
		foreach (string[] cells in DataTable.Load("Town/SpeechData"))
		{
			Speech speech = new Speech();
			speech._id = cells[0];
			speech._building = cells[1];
			speech._required = (cells[2] == "1");
			speech._pages = cells[3].Split(',');
			_speeches.Add(speech);
		}
		
		GameObject speechObject = new GameObject("Speech", typeof(BitmapFontTextRenderer));
		speechObject.transform.parent = transform;
		speechObject.transform.localPosition = new Vector3(480.0f, 160.0f, 0.0f);
		_speechText = speechObject.GetComponent<BitmapFontTextRenderer>();
		speechObject.active = false;
	}

	// The scene's start. When the town opens in a building, the controller's Start enters it and
	// that entry plays its speech.
	void Start()
	{
		townSceneController.SetOwnerMissing(GameManager.instance.ownerMissingArray);
		if (GameManager.instance.townSceneArea == BuildingType.Street)
		{
			townSceneController.WaitDirection();
		}
	}

	#region public methods
	/// <summary>
	/// The pending speech of the building being entered (or of the street), else hands back.
	/// </summary>
	public void PlaySpeechData()
	{
		Speech speech = Pending(townSceneController.currentBuilding.ToString(), false);
		if (speech != null)
		{
			StartSpeech(speech);
		}
		else
		{
			HandBack();
		}
	}

	// Ends the speech unheard: it stays pending and nothing is handed back.
	public void SpeechStop()
	{
		if (_speech == null)
		{
			return;
		}
		_speech = null;
		_totalDialogPage = 0;
		_speechText.gameObject.active = false;
		CameraUtil.instance.commonTouchInterface.RemoveListener(this);
	}

	public bool IsHaveEvent(BuildingType buildingType)
	{
		return Pending(buildingType.ToString(), false) != null;
	}

	public void SetRequiredEventIcon()
	{
		// EventBuildings lists Barrack to BlackMarket from 0, in BuildingType's order.
		bool[] events = new bool[5];
		for (BuildingType building = BuildingType.Barrack; building <= BuildingType.BlackMarket; building++)
		{
			if (IsHaveEvent(building))
			{
				townSceneController.EventIconTurnOn(building);
				events[(int)building - (int)BuildingType.Barrack] = true;
			}
		}
		townSceneController.SetEventIndicator(events);
	}

	/// <summary>
	/// Refused while a required speech is pending: the player is told why, then handed back.
	/// </summary>
	public bool AbleToLeaveTown()
	{
		if (Pending(null, true) == null)
		{
			return true;
		}
		StartSpeech(Find(LEAVE_REFUSED_SPEECH));
		return false;
	}

	public void BlockSpeechStart(string blockSpeech)
	{
		StartSpeech(Find(blockSpeech));
	}

	public void PressedButton(Vector3 position, TouchState state, Transform transform)
	{
		if (state != TouchState.End)
		{
			return;
		}
		
		_page++;
		if (_page < _totalDialogPage)
		{
			_speechText.text = TextManager.GetText(_speech._pages[_page]);
		}
		else
		{
			EndSpeech();
		}
	}
	#endregion

	#region private methods
	// The first unplayed building speech at building (anywhere when null), required ones only if asked.
	private Speech Pending(string building, bool requiredOnly)
	{
		List<string> played = GameManager.instance.currentProfile._playedSpeeches;
		for (int i = 0; i < _speeches.Count; i++)
		{
			Speech speech = _speeches[i];
			if (speech._building != NO_BUILDING && !played.Contains(speech._id)
				&& (building == null || speech._building == building) && (speech._required || !requiredOnly))
			{
				return speech;
			}
		}
		return null;
	}

	private Speech Find(string id)
	{
		return _speeches.Find(speech => speech._id == id);
	}

	// The speech takes the touch from the scene until it ends.
	private void StartSpeech(Speech speech)
	{
		_speech = speech;
		_page = 0;
		_totalDialogPage = speech._pages.Length;
		_speechText.font = GameManager.instance.LanguageFont;
		_speechText.text = TextManager.GetText(speech._pages[0]);
		_speechText.gameObject.active = true;
		
		CommonTouchInterface touchInterface = CameraUtil.instance.commonTouchInterface;
		touchInterface.RemoveListener(townSceneController);
		touchInterface.AddListener(this);
	}

	private void EndSpeech()
	{
		Speech speech = _speech;
		SpeechStop();
		if (speech._building != NO_BUILDING)
		{
			GameManager.instance.currentProfile._playedSpeeches.Add(speech._id);
			GameManager.instance.SaveProfile();
		}
		HandBack();
	}

	private void HandBack()
	{
		townSceneController.BlackOut(FADE_DURATION);
		townSceneController.DirectionPass();
	}
	#endregion
}
