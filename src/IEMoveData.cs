/*
 * Holds the settings of one move effect and never changes them: the constructors only store their
 * arguments and the properties only read them back. The short constructor passes null for callback
 * and param, so such a move has no completion call. Delay and isLocal are only carried here for
 * whatever runs the move.
 */
using UnityEngine;

/// <summary>
/// A move: the target goes to destination over duration after delay, then the callback, if any,
/// hears CompleteMoving(param).
/// </summary>
public class IEMoveData
{
	private Transform _target = null;
	private float _duration = 0.0f;
	private Vector3 _destination;
	private float _delay = 0.0f;
	private bool _isLocal = false;
	private IImageEffectCallback _callback = null;
	private CallbackParamData _param = null;

	public IEMoveData(Transform target, float duration, Vector3 destination, float delay, bool isLocal)
		: this(target, duration, destination, delay, isLocal, null, null)
	{
	}

	public IEMoveData(Transform target, float duration, Vector3 destination, float delay, bool isLocal,
					  IImageEffectCallback callback, CallbackParamData param)
	{
		_target = target;
		_duration = duration;
		_destination = destination;
		_delay = delay;
		_isLocal = isLocal;
		_callback = callback;
		_param = param;
	}

	#region properties
	public Transform target
	{
		get { return _target; }
	}

	public float duration
	{
		get { return _duration; }
	}

	public Vector3 destination
	{
		get { return _destination; }
	}

	public float delay
	{
		get { return _delay; }
	}

	public bool isLocal
	{
		get { return _isLocal; }
	}

	public IImageEffectCallback callback
	{
		get { return _callback; }
	}

	public CallbackParamData param
	{
		get { return _param; }
	}
	#endregion
}
