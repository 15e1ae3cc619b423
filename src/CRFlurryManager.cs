/*
 * A single instance, made on first use, that passes analytics events straight to FlurryAnalytics.
 * The overload without a dictionary sends null parameters. A timed event stays open until
 * EndTimedEvent is called with the same name.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics events through Flurry.
/// </summary>
public class CRFlurryManager
{
	private static CRFlurryManager _instance = null;

	#region properties
	public static CRFlurryManager instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new CRFlurryManager();
			}
			return _instance;
		}
	}
	#endregion

	#region public methods
	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		FlurryAnalytics.logEvent(eventName, parameters, timed);
	}

	public void LogEvent(string eventName, bool timed)
	{
		FlurryAnalytics.logEvent(eventName, null, timed);
	}

	public void EndTimedEvent(string eventName)
	{
		FlurryAnalytics.endTimedEvent(eventName);
	}
	#endregion
}
