using System.Collections.Generic;

public class CRFlurryManager
{
	public static CRFlurryManager instance
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed) { throw new System.NotImplementedException("issue 7"); }
	public void LogEvent(string eventName, bool timed) { throw new System.NotImplementedException("issue 7"); }
	public void EndTimedEvent(string eventName) { throw new System.NotImplementedException("issue 7"); }
}
