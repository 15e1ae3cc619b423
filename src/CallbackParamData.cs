/// <summary>
/// What an image effect's callback is asked to do when the effect completes.
/// </summary>
public class CallbackParamData
{
	private CallbackHandleType _handleType;

	public CallbackParamData(CallbackHandleType handleType)
	{
		_handleType = handleType;
	}

	public CallbackHandleType handleType
	{
		get { return _handleType; }
	}
}
