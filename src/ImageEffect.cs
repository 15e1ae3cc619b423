using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Screen and sprite effects: black-out, moves, text flashes.
/// </summary>
public class ImageEffect : MonoBehaviour
{
	public static ImageEffect instance
	{
		get { throw new System.NotImplementedException("issue 4"); }
	}

	public void ScreenBlackOut(float duration, float alpha) { throw new System.NotImplementedException("issue 7"); }
	public void MoveTo(IEMoveData data) { throw new System.NotImplementedException("issue 7"); }
	public void StopMoving(Transform target) { throw new System.NotImplementedException("issue 7"); }
	public void StopFade(SpriteRenderer renderer) { throw new System.NotImplementedException("issue 7"); }
	public void TextWarningFX(TextWarningFXData data) { throw new System.NotImplementedException("issue 4"); }
	public void StopTextWarn(BitmapFontTextRenderer renderer) { throw new System.NotImplementedException("issue 4"); }
}
