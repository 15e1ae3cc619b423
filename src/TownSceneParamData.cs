/*
 * Scene parameters that also carry the building to open in the town scene.
 */
using UnityEngine;

public class TownSceneParamData : SceneParamData
{
	private BuildingType _building;

	//-------------------------------------------------------------------------------
	public TownSceneParamData(SceneType sceneType, bool withLoading, BuildingType building) : base(sceneType, withLoading)
	{
		_building = building;
	}

	//-------------------------------------------------------------------------------
	public BuildingType building
	{
		get { return _building; }
	}
}
