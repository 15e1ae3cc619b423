using UnityEngine;

/// <summary>
/// A screen dialog: the constructor makes its own object, ReleaseSelf destroys it.
/// </summary>
public class Dialog
{
	protected Transform _selfTransform = null;

	public Dialog()
	{
		_selfTransform = new GameObject(GetType().ToString()).transform;
	}

	public void ReleaseSelf()
	{
		if( _selfTransform != null )
		{
			Object.Destroy(_selfTransform.gameObject);
			_selfTransform = null;
		}
	}
}
