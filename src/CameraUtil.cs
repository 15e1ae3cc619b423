using UnityEngine;

/// <summary>
/// 카메라 유틸. The design screen is 960 by 640; the camera's x is the left edge of the screen,
/// so x 0 shows 0 to 960.
/// </summary>
public class CameraUtil
{
	private static CameraUtil _instance = null;

	private float _fixedHalfScreenWidth = 480.0f;
	private float _halfScreenWidth = 480.0f;
	private float _screenHeight = 640.0f;

	#region properties
	public static CameraUtil instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new CameraUtil();
			}
			return _instance;
		}
	}

	public float fixedHalfScreenWidth
	{
		get { return _fixedHalfScreenWidth; }
	}

	public float halfScreenWidth
	{
		get { return _halfScreenWidth; }
	}

	public float screenHeight
	{
		get { return _screenHeight; }
	}

	/// <summary>
	/// The touch input of the current scene's camera; it is added to the camera on first use.
	/// </summary>
	public CommonTouchInterface commonTouchInterface
	{
		get
		{
			GameObject cameraObject = Camera.main.gameObject;
			CommonTouchInterface touchInterface = cameraObject.GetComponent<CommonTouchInterface>();
			if( touchInterface == null )
			{
				touchInterface = cameraObject.AddComponent<CommonTouchInterface>();
			}
			return touchInterface;
		}
	}
	#endregion

	#region public methods
	public float CurrentPositionX()
	{
		return Camera.main.transform.position.x;
	}
	#endregion
}
