/*
 * Holds a set of audio clips with loop, volume and type settings; each read of clip picks one clip
 * at random, and ReleaseSelf empties the set so later reads return null.
 */
using System;
using UnityEngine;

/// <summary>
/// 사운드 데이터
/// </summary>
[Serializable]
public class SoundData {
    [SerializeField] private AudioClip[] _clips;
    [SerializeField] private SoundType _type;
    [SerializeField] private bool _loop = false;
    [SerializeField] private float _volume = 1f;

    /// <summary>
    /// Each read calls SelectClip anew, so two reads may return different clips.
    /// </summary>
    public AudioClip clip { get { return SelectClip(); } }
    public bool loop { get { return _loop; } set { _loop = value; } }
    public float volume { get { return _volume; } set { _volume = value; } }
    public SoundType type { get { return _type; } set { _type = value; } }

    /// <summary>
    /// 해제
    /// </summary>
    public void ReleaseSelf() {
        if (_clips != null) {
            for (int n = 0; n < _clips.Length; n++) {
                _clips[n] = null;
            }

            _clips = null;
        }
    }


    /// <summary>
    /// 클립 선택
    /// </summary>
    /// <returns></returns>
    public AudioClip SelectClip() {
        if (_clips == null || _clips.Length == 0) {
            return null;
        }

        int clipLength = _clips.Length;
        // The integer overload excludes the upper bound, so three clips give index 0, 1 or 2.
        int clipIndex = UnityEngine.Random.Range(0, clipLength);

        return _clips[clipIndex];
    }
}
