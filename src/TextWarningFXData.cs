using UnityEngine;
using EasyMotion2D;

public class TextWarningFXData
{
	public TextWarningFXData(BitmapFontTextRenderer renderer, float interval, Color warnColor, Color orgColor, bool loop)
	{
		throw new System.NotImplementedException("issue 4");
	}
}
