/*
 * Listener told of each touch phase, its screen position and the touched transform.
 */
using UnityEngine;

public interface ITouchInterface
{
	void PressedButton(Vector3 position, TouchState state, Transform transform);
}
