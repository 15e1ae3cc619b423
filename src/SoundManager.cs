using UnityEngine;

/// <summary>
/// Plays the effects while the sound option is On and the scene's music, looping, while the music
/// option is On.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance = null;

	private AudioSource _audioSource = null;

	#region properties
	public static SoundManager instance
	{
		get
		{
			if( _instance == null )
			{
				GameObject go = new GameObject("SoundManager", typeof(AudioSource), typeof(SoundManager));
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
	#endregion

	#region public methods
	public void Play(EffectSoundId id)
	{
		if( GameManager.instance.commonSaveData._sound == OnOffType.On )
		{
			_audioSource.PlayOneShot((AudioClip)Resources.Load("Sound/" + id.ToString(), typeof(AudioClip)));
		}
	}

	public void Play(AudioClip bgm)
	{
		if( GameManager.instance.commonSaveData._music == OnOffType.On )
		{
			_audioSource.clip = bgm;
			_audioSource.loop = true;
			_audioSource.Play();
		}
	}
	#endregion

	#region private methods
	void Awake()
	{
		_instance = this;
		_audioSource = GetComponent<AudioSource>();
	}
	#endregion
}
