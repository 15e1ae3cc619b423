/// <summary>
/// The game's texts in the current language, from the text table under Resources.
/// </summary>
public static class TextManager
{
	public static string GetText(string key)
	{
		throw new System.NotImplementedException("issue 3");
	}
}
