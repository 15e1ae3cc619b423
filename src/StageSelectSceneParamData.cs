/*
 * Scene parameters that also carry the stage select area to open.
 */
using UnityEngine;

public class StageSelectSceneParamData : SceneParamData
{
	private StageSelectAreaType		_areaType;
	
	//-------------------------------------------------------------------------------
	public StageSelectSceneParamData(SceneType sceneType, bool withLoading, StageSelectAreaType areaType) : base(sceneType, withLoading)
	{
		_areaType = areaType;
	}
	
	//-------------------------------------------------------------------------------
	public StageSelectAreaType areaType
	{
		get { return _areaType; }
	}
}
