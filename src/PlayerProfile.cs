/// <summary>
/// The player's progress, saved with GameManager.SaveProfile.
/// </summary>
public class PlayerProfile
{
	public StageOpenType[] _stageOpenNormalYG;
	public ProlougeState _isProloguePlayed;
	public bool _areaOpenGD;
	public bool[] _mercenariesHirableAlarm;
	// Town: the speeches played, and the achievement counters CommonSaveData lacks.
	public System.Collections.Generic.List<string> _playedSpeeches = new System.Collections.Generic.List<string>();
	public int _hiredCount;
	public int _topLevel;
	public int _collectedItemCount;
	public int _specialEntryCount;

	// The callers read the first stage and walk the alarms: one slot each.
	public PlayerProfile()
	{
		_stageOpenNormalYG = new StageOpenType[1];
		_mercenariesHirableAlarm = new bool[1];
	}
}
