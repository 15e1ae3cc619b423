/*
 * Passes log and error messages straight to Unity's Debug console.
 */
using UnityEngine;

public static class CRLog
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void Error(string message)
	{
		Debug.LogError(message);
	}
}
