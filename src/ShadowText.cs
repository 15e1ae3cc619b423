/*
 * Builds a text and its drop shadow as two BitmapFontTextRenderer objects and keeps both so
 * callers can change them later. The font is loaded from Resources under Fonts/. The shadow has
 * the same text, but is black with the text's alpha. Since the shadow is a child of the text, it
 * follows any later move of the text. Showing or hiding the text object applies to the shadow too.
 */
using UnityEngine;
using EasyMotion2D;

/// <summary>
/// A text with its shadow: the object "Text" at the position, its child "TextShadow" one shadow gap
/// below and right, drawn one depth behind.
/// </summary>
public class ShadowText
{
	private const float SHADOW_GAP = 2.0f;

	private BitmapFontTextRenderer _textRenderer = null;
	private BitmapFontTextRenderer _shadowRenderer = null;

	public ShadowText(bool active, Vector3 position, string text, string fontName, float size,
					  Color color, int depth, SpriteRendererAnchor anchor, Transform parent)
	{
		BitmapFont font = (BitmapFont)Resources.Load("Fonts/" + fontName, typeof(BitmapFont));

		_textRenderer = CreateRenderer("Text", parent, text, font, color, depth, anchor);
		// The world position is set after parenting, so the text lands at position wherever its
		// parent is.
		_textRenderer.transform.position = position;

		_shadowRenderer = CreateRenderer("TextShadow", _textRenderer.transform, text, font,
										 new Color(0.0f, 0.0f, 0.0f, color.a), depth + 1, anchor);
		// With an unscaled text at (100, 50), the shadow sits at (102, 48).
		_shadowRenderer.transform.localPosition = new Vector3(SHADOW_GAP, -SHADOW_GAP, 0.0f);

		_textRenderer.gameObject.SetActiveRecursively(active);
	}

	public BitmapFontTextRenderer GetTextRenderer()
	{
		return _textRenderer;
	}

	public BitmapFontTextRenderer GetShadowRenderer()
	{
		return _shadowRenderer;
	}

	private static BitmapFontTextRenderer CreateRenderer(string name, Transform parent, string text, BitmapFont font,
														 Color color, int depth, SpriteRendererAnchor anchor)
	{
		GameObject go = new GameObject(name, typeof(BitmapFontTextRenderer));
		go.transform.parent = parent;
		BitmapFontTextRenderer renderer = go.GetComponent<BitmapFontTextRenderer>();
		renderer.font = font;
		renderer.text = text;
		renderer.color = color;
		renderer.depth = depth;
		renderer.anchor = anchor;
		return renderer;
	}
}
