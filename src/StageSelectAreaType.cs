/// <summary>
/// Stage select areas: AreaSelect and YGArea.
/// </summary>
public enum StageSelectAreaType
{
	AreaSelect,
	YGArea,
}
