// Stand-in of the Flurry analytics plug-in: keeps the events it is sent, in order, and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAnalytics
{
	private static List<string> _events = new List<string>();

	static FlurryAnalytics()
	{
		EngineHost.onReset += () => _events.Clear();
	}

	public static List<string> events
	{
		get { return _events; }
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string line = eventName + (isTimed ? " (timed)" : string.Empty);
		if( parameters != null )
		{
			foreach( KeyValuePair<string, string> pair in parameters )
			{
				line += " " + pair.Key + "=" + pair.Value;
			}
		}
		_events.Add(line);
	}

	public static void endTimedEvent(string eventName)
	{
		_events.Add(eventName + " (ended)");
	}
}
