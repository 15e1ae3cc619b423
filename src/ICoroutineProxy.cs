/// <summary>
/// Receives a callback naming a method, with or without a parameter.
/// </summary>
public interface ICoroutineProxy
{
	void CoroutineProxyCallback(string methodName);
	void CoroutineProxyCallback(string methodName, object paramData);
}
