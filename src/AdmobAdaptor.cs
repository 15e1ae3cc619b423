using UnityEngine;

/// <summary>
/// AdMob implementation, for the Main and Loading scenes.
/// </summary>
public sealed class AdmobAdaptor : AdAdaptor
{
	private static AdmobAdaptor _instance = null;

	#region properties
	static public AdmobAdaptor instance
	{
		get { throw new System.NotImplementedException("issue 5"); }
	}
	#endregion
}
