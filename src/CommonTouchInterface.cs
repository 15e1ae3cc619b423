using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the finger each frame and tells every listener: Began, Move and End with the screen
/// position and the touched button's own Transform (the collider under the finger), or null.
/// </summary>
public class CommonTouchInterface : MonoBehaviour
{
	private List<ITouchInterface> _listeners = new List<ITouchInterface>();
	private Vector3 _lastPosition;

	#region public methods
	public void AddListener(ITouchInterface listener)
	{
		if( !_listeners.Contains(listener) )
		{
			_listeners.Add(listener);
		}
	}

	public void RemoveListener(ITouchInterface listener)
	{
		_listeners.Remove(listener);
	}
	#endregion

	#region private methods
	void Update()
	{
		Vector3 position = Input.mousePosition;
		if( Input.GetMouseButtonDown(0) )
		{
			Notify(position, TouchState.Began);
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			Notify(position, TouchState.End);
		}
		else if( Input.GetMouseButton(0) && (position.x != _lastPosition.x || position.y != _lastPosition.y) )
		{
			Notify(position, TouchState.Move);
		}
		_lastPosition = position;
	}

	private void Notify(Vector3 position, TouchState state)
	{
		Vector3 world = transform.position + position;
		Collider2D touched = Physics2D.OverlapPoint(new Vector2(world.x, world.y));
		Transform touchedTransform = (touched != null) ? touched.transform : null;

		ITouchInterface[] listeners = _listeners.ToArray();
		for( int i = 0; i < listeners.Length; i++ )
		{
			listeners[i].PressedButton(position, state, touchedTransform);
		}
	}
	#endregion
}
