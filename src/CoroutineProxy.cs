using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls an ICoroutineProxy back every interval until stopped. Made on first use on its own object,
/// kept across scene loads.
/// </summary>
public class CoroutineProxy : MonoBehaviour
{
	private static CoroutineProxy _instance = null;

	private HashSet<int> _runningIds = new HashSet<int>();
	private int _lastId = 0;

	#region properties
	public static CoroutineProxy instance
	{
		get
		{
			if( _instance == null )
			{
				GameObject go = new GameObject("CoroutineProxy", typeof(CoroutineProxy));
				DontDestroyOnLoad(go);
				_instance = go.GetComponent<CoroutineProxy>();
			}
			return _instance;
		}
	}
	#endregion

	#region public methods
	/// <summary>
	/// Waits interval, then calls back with methodName (and param when there is one); again while
	/// repeat. Returns the id StopCoroutineProxy takes.
	/// </summary>
	public int StartCoroutineProxy(string methodName, float interval, bool repeat, object param, ICoroutineProxy callback)
	{
		_lastId++;
		_runningIds.Add(_lastId);
		StartCoroutine(CallBack(_lastId, methodName, interval, repeat, param, callback));
		return _lastId;
	}

	public void StopCoroutineProxy(int id)
	{
		_runningIds.Remove(id);
	}
	#endregion

	#region private methods
	IEnumerator CallBack(int id, string methodName, float interval, bool repeat, object param, ICoroutineProxy callback)
	{
		do
		{
			yield return new WaitForSeconds(interval);

			// Stopped while waiting.
			if( !_runningIds.Contains(id) )
			{
				yield break;
			}

			if( param != null )
			{
				callback.CoroutineProxyCallback(methodName, param);
			}
			else
			{
				callback.CoroutineProxyCallback(methodName);
			}
		} while( repeat && _runningIds.Contains(id) );

		_runningIds.Remove(id);
	}
	#endregion
}
