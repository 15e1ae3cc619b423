/// <summary>
/// One completion call per image effect kind; each receives the CallbackParamData given when the
/// effect was set up, e.g. IEMoveData's param for CompleteMoving.
/// </summary>
public interface IImageEffectCallback
{
	void CompleteFading(CallbackParamData param);
	void CompleteBlinking(CallbackParamData param);
	void CompleteZooming(CallbackParamData param);
	void CompleteMoving(CallbackParamData param);
	void CompleteRotating(CallbackParamData param);
	void CompleteScaling(CallbackParamData param);
	void CompleteBlackOut(CallbackParamData param);
	void CompleteWhiteOut(CallbackParamData param);
	void CompleteTextElevator(CallbackParamData param);
	void CompleteNumberElevator(CallbackParamData param);
}
