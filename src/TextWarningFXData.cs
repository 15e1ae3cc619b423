using UnityEngine;
using EasyMotion2D;

/// <summary>
/// A text flash: the renderer turns warn and org in turn every interval, again and again while loop.
/// </summary>
public class TextWarningFXData
{
	private BitmapFontTextRenderer _renderer = null;
	private float _interval = 0.0f;
	private Color _warnColor;
	private Color _orgColor;
	private bool _loop = false;

	public TextWarningFXData(BitmapFontTextRenderer renderer, float interval, Color warnColor, Color orgColor, bool loop)
	{
		_renderer = renderer;
		_interval = interval;
		_warnColor = warnColor;
		_orgColor = orgColor;
		_loop = loop;
	}

	#region properties
	public BitmapFontTextRenderer renderer
	{
		get { return _renderer; }
	}

	public float interval
	{
		get { return _interval; }
	}

	public Color warnColor
	{
		get { return _warnColor; }
	}

	public Color orgColor
	{
		get { return _orgColor; }
	}

	public bool loop
	{
		get { return _loop; }
	}
	#endregion
}
