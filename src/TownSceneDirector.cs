using UnityEngine;

/// <summary>
/// On the camera: the town's speeches.
/// </summary>
public class TownSceneDirector : MonoBehaviour
{
	public int _totalDialogPage = 0;

	public void PlaySpeechData() { throw new System.NotImplementedException("issue 7"); }
	public void SpeechStop() { throw new System.NotImplementedException("issue 7"); }
	public bool IsHaveEvent(BuildingType buildingType) { throw new System.NotImplementedException("issue 7"); }
	public void SetRequiredEventIcon() { throw new System.NotImplementedException("issue 7"); }
	public bool AbleToLeaveTown() { throw new System.NotImplementedException("issue 7"); }
	public void BlockSpeechStart(string blockSpeech) { throw new System.NotImplementedException("issue 7"); }
}
