using UnityEngine;
using EasyMotion2D;

/// <summary>
/// A popup showing one text over a cover that keeps taps from what lies beneath; GameManager's
/// waiting popup, and its confirmation popup, which a tap closes.
/// </summary>
public class MessagePopup : Dialog, ITouchInterface
{
	public const int DEPTH = -100;
	public const float FONT_SIZE = 24.0f;
	private const float WIDTH = 500.0f;
	private const float HEIGHT = 160.0f;
	private const float MARGIN = 20.0f;

	private CommonTouchInterface _touchInterface = null;

	public MessagePopup(string name, string text, bool closeOnTap, Transform parent)
	{
		_selfTransform.name = name;
		Build(_selfTransform, parent, new Rect(-WIDTH * 0.5f, -HEIGHT * 0.5f, WIDTH, HEIGHT), text);
		if( closeOnTap )
		{
			_touchInterface = CameraUtil.instance.commonTouchInterface;
			_touchInterface.AddListener(this);
		}
	}

	public new void ReleaseSelf()
	{
		if( _touchInterface != null )
		{
			_touchInterface.RemoveListener(this);
			_touchInterface = null;
		}
		base.ReleaseSelf();
	}

	public void PressedButton(Vector3 position, TouchState state, Transform transform)
	{
		if( state == TouchState.End )
		{
			ReleaseSelf();
		}
	}

	// Puts the popup at the screen's centre under parent: a full-screen cover with a collider, the
	// box of rect (from the centre) and the text at the box's top.
	public static void Build(Transform self, Transform parent, Rect rect, string text)
	{
		CameraUtil cameraUtil = CameraUtil.instance;
		float width = cameraUtil.halfScreenWidth * 2.0f;
		float height = cameraUtil.screenHeight;
		self.parent = parent;
		self.localPosition = new Vector3(width * 0.5f, height * 0.5f, 0.0f);
		Vector3 centre = self.position;

		CRBlankBox cover = new CRBlankBox(true, new Rect(centre.x - width * 0.5f, centre.y - height * 0.5f, width, height),
										  new Color(0.0f, 0.0f, 0.0f, 0.5f), DEPTH + 3, "Cover", self);
		BoxCollider2D collider = cover.render.gameObject.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(width, height);
		collider.center = new Vector2(width * 0.5f, height * 0.5f);

		new CRBlankBox(true, new Rect(centre.x + rect.x, centre.y + rect.y, rect.width, rect.height),
					   new Color(0.2f, 0.15f, 0.1f, 0.9f), DEPTH + 2, "Box", self);
		new ShadowText(true, centre + new Vector3(rect.x + MARGIN, rect.y + rect.height - MARGIN, 0.0f), text,
					   FontName(), FONT_SIZE, Color.white, DEPTH, SpriteRendererAnchor.UpperLeft, self);
	}

	public static string FontName()
	{
		return GameManager.instance.commonSaveData._language.ToString();
	}
}
