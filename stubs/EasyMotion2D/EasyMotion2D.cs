// Stand-in of the EasyMotion2D 2D sprite and text renderer plug-in: a plain holder of what the
// game sets; it draws nothing.
using UnityEngine;

namespace EasyMotion2D
{
	public enum SpriteRendererAnchor
	{
		UpperLeft,
		UpperRight,
	}

	public class BitmapFont : Object
	{
	}

	public class SpriteRenderer : MonoBehaviour
	{
		// A field, so the game can set one channel: renderer.color.a = 0.
		public Color color = Color.white;
		public int depth;
		public SpriteRendererAnchor anchor;
		private bool _visible = true;

		public bool visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		public void Clear()
		{
			_visible = false;
		}
	}

	public class BitmapFontTextRenderer : SpriteRenderer
	{
		public BitmapFont font;
		private string _text = string.Empty;

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
