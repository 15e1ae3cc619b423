using UnityEngine;

/// <summary>
/// On the camera: a drag scrolls the camera over the content.
/// </summary>
public class DefaultFlicker : MonoBehaviour
{
	public void SetContentSize(float width, float height) { throw new System.NotImplementedException("issue 7"); }
	public void SetDirection(ScrollingDirection direction) { throw new System.NotImplementedException("issue 7"); }
	public void SetListener(iFlickerListener listener) { throw new System.NotImplementedException("issue 7"); }
	public void StartFlicking() { throw new System.NotImplementedException("issue 7"); }
	public void StopFlicking() { throw new System.NotImplementedException("issue 7"); }
	public void ReleaseSelf() { throw new System.NotImplementedException("issue 7"); }
}
