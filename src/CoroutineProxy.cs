using UnityEngine;

/// <summary>
/// Calls an ICoroutineProxy back every interval until stopped.
/// </summary>
public class CoroutineProxy : MonoBehaviour
{
	public static CoroutineProxy instance
	{
		get { throw new System.NotImplementedException("issue 4"); }
	}

	public int StartCoroutineProxy(string methodName, float interval, bool repeat, object param, ICoroutineProxy callback)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void StopCoroutineProxy(int id)
	{
		throw new System.NotImplementedException("issue 4");
	}
}
