/// <summary>
/// Languages: English, Korean, Japanese and Chinese.
/// </summary>
public enum LanguageType
{
	English,
	Korean,
	Japanese,
	Chinese,
}
