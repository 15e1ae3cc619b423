/// <summary>
/// Helpers shared by the game's screens.
/// </summary>
public static class CommonMethod
{
	/// <summary>
	/// Whole seconds as two-digit text: "mm:ss" with both, "mm" or the total seconds "ss" alone.
	/// </summary>
	public static string FormatFloatTime(float time, bool showMinutes, bool showSeconds)
	{
		int totalSeconds = (int)time;
		string text = string.Empty;

		if( showMinutes )
		{
			text = (totalSeconds / 60).ToString("00");
			totalSeconds %= 60;
		}

		if( showSeconds )
		{
			text += (showMinutes ? ":" : string.Empty) + totalSeconds.ToString("00");
		}

		return text;
	}
}
