using UnityEngine;

public class IEMoveData
{
	public IEMoveData(Transform target, float duration, Vector3 destination, float delay, bool isLocal)
	{
		throw new System.NotImplementedException("issue 7");
	}

	public IEMoveData(Transform target, float duration, Vector3 destination, float delay, bool isLocal,
					  IImageEffectCallback callback, CallbackParamData param)
	{
		throw new System.NotImplementedException("issue 7");
	}
}
