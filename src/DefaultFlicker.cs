using UnityEngine;

/// <summary>
/// On the camera: while flicking, a drag scrolls the camera over the content, within its size;
/// the listener hears FlickingComplete when a scroll ends.
/// </summary>
public class DefaultFlicker : MonoBehaviour
{
	private float _contentWidth = 0.0f;
	private float _contentHeight = 0.0f;
	private ScrollingDirection _direction = ScrollingDirection.Horizontal;
	private iFlickerListener _listener = null;
	private bool _isFlicking = false;
	private bool _isDragging = false;
	private bool _isMoved = false;
	private float _lastTouchX = 0.0f;

	#region public methods
	public void SetContentSize(float width, float height)
	{
		_contentWidth = width;
		_contentHeight = height;
	}

	public void SetDirection(ScrollingDirection direction)
	{
		_direction = direction;
	}

	public void SetListener(iFlickerListener listener)
	{
		_listener = listener;
	}

	public void StartFlicking()
	{
		_isFlicking = true;
	}

	public void StopFlicking()
	{
		_isFlicking = false;
		_isDragging = false;
	}

	public void ReleaseSelf()
	{
		StopFlicking();
		_listener = null;
	}
	#endregion

	#region private methods
	void Update()
	{
		if( !_isFlicking )
		{
			return;
		}

		float touchX = Input.mousePosition.x;
		if( Input.GetMouseButtonDown(0) )
		{
			_isDragging = true;
			_isMoved = false;
		}
		else if( _isDragging && _direction == ScrollingDirection.Horizontal && touchX != _lastTouchX )
		{
			// The content follows the finger: the camera moves the other way.
			Vector3 position = transform.position;
			float maxX = _contentWidth - (CameraUtil.instance.fixedHalfScreenWidth * 2.0f);
			position.x = Mathf.Clamp(position.x - (touchX - _lastTouchX), 0.0f, maxX);
			transform.position = position;
			_isMoved = true;
		}

		if( Input.GetMouseButtonUp(0) && _isDragging )
		{
			_isDragging = false;
			if( _isMoved && _listener != null )
			{
				_listener.FlickingComplete();
			}
		}
		_lastTouchX = touchX;
	}
	#endregion
}
