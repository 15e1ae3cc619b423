using System;

/// <summary>
/// A building whose owner is away, and the speech played instead of entering it.
/// </summary>
[Serializable]
public class OwnerMissing
{
	public OwnerHideBuildingType _area;
	public string _blockSpeech;
}
