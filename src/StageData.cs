using UnityEngine;

/// <summary>
/// The scene's data: its music.
/// </summary>
public class StageData : MonoBehaviour
{
	public AudioClip _mainBGM;
}
