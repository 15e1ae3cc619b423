using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public void Play(EffectSoundId id) { throw new System.NotImplementedException("issue 7"); }
	public void Play(AudioClip bgm) { throw new System.NotImplementedException("issue 7"); }
}
