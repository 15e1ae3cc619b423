/// <summary>
/// The game's scenes: Main, StageSelect and Town.
/// </summary>
public enum SceneType
{
	Main,
	StageSelect,
	Town,
}
