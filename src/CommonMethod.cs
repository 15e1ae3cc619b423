public static class CommonMethod
{
	public static string FormatFloatTime(float time, bool showMinute, bool showSecond)
	{
		throw new System.NotImplementedException("issue 4");
	}
}
