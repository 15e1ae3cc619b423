/// <summary>
/// The player's progress, saved with GameManager.SaveProfile.
/// </summary>
public class PlayerProfile
{
	public StageOpenType[] _stageOpenNormalYG;
	public ProlougeState _isProloguePlayed;
	public bool _areaOpenGD;
	public bool[] _mercenariesHirableAlarm;

	public PlayerProfile()
	{
		throw new System.NotImplementedException("issue 3");
	}
}
