/*
 * A read-only parameter object naming the scene to load and whether to show a tip; subclasses add
 * scene-specific fields.
 */
using UnityEngine;

public class SceneParamData
{
	private SceneType		_sceneType;
	private bool			_withTip;
	
	//-------------------------------------------------------------------------------
	public SceneParamData(SceneType sceneType, bool withTip)
	{
		_sceneType = sceneType;
		_withTip = withTip;
	}
	
	//-------------------------------------------------------------------------------
	public void ReleaseSelf()
	{
	}
	
	//-------------------------------------------------------------------------------
	public SceneType sceneType
	{
		get { return _sceneType; }
	}
	
	//-------------------------------------------------------------------------------
	public bool withTip
	{
		get { return _withTip; }
	}
}
