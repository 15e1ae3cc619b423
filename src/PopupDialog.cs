/*
 * A Yes/No popup built under a parent. MessagePopup draws the box and title, and two collider
 * buttons with shadow text sit at a quarter and three quarters of the box's width.
 * SetTownSceneController must be called before any answer, because Answer hides the popup and then
 * calls PopupButtonDo on that controller. While shown, the popup is a listener of the camera's
 * touch interface. Hiding removes it, so a hidden popup hears no touches.
 */
using UnityEngine;
using EasyMotion2D;

/// <summary>
/// A popup with Yes and No buttons that answer through TownSceneController.PopupButtonDo. While
/// shown it listens to the camera's touches: a touch ending on the button it began on answers.
/// </summary>
public class PopupDialog : Dialog, ITouchInterface
{
	private const float BUTTON_WIDTH = 160.0f;
	private const float BUTTON_HEIGHT = 60.0f;

	private TownSceneController _townSceneController = null;
	private Transform _yesButton = null;
	private Transform _noButton = null;
	private Transform _pressedButton = null;

	// rect is the box, from the screen's centre.
	public PopupDialog(Rect rect, PopupDialogType type, Transform parent)
	{
		MessagePopup.Build(_selfTransform, parent, rect, TextManager.GetText("Popup_Title"));
		// E.g. rect x -200, width 400, y -100 puts Yes at x -100 and No at x 100, both at y -40.
		_yesButton = CreateButton("Yes", "Popup_Yes", new Vector3(rect.x + rect.width * 0.25f, rect.y + BUTTON_HEIGHT, 0.0f));
		_noButton = CreateButton("No", "Popup_No", new Vector3(rect.x + rect.width * 0.75f, rect.y + BUTTON_HEIGHT, 0.0f));
	}

	#region public methods
	public void SetTownSceneController(TownSceneController controller)
	{
		_townSceneController = controller;
	}

	// Shows or hides it; there is no animation.
	public void SetActivate(bool active, bool animation)
	{
		// Applies to the whole popup, its buttons and texts included.
		_selfTransform.gameObject.SetActiveRecursively(active);
		CommonTouchInterface touchInterface = CameraUtil.instance.commonTouchInterface;
		if( active )
		{
			touchInterface.AddListener(this);
		}
		else
		{
			touchInterface.RemoveListener(this);
		}
	}

	public void BackKeyDown()
	{
		Answer(PopupButtonType.No);
	}

	public void PressedButton(Vector3 position, TouchState state, Transform transform)
	{
		if( state == TouchState.Began )
		{
			// Began remembers whatever transform was touched, which may be neither button.
			_pressedButton = transform;
		}
		else if( state == TouchState.End )
		{
			// A press that started elsewhere or slid off its button answers nothing; the
			// remembered press is cleared on every End.
			if( transform == _pressedButton && (transform == _yesButton || transform == _noButton) )
			{
				Answer(transform == _yesButton ? PopupButtonType.Yes : PopupButtonType.No);
			}
			_pressedButton = null;
		}
	}
	#endregion

	#region private methods
	private void Answer(PopupButtonType type)
	{
		// Hiding comes first, so the popup has stopped listening before PopupButtonDo runs.
		SetActivate(false, false);
		_townSceneController.PopupButtonDo(type);
	}

	private Transform CreateButton(string name, string textKey, Vector3 localPosition)
	{
		GameObject button = new GameObject(name, typeof(BoxCollider2D));
		button.transform.parent = _selfTransform;
		button.transform.localPosition = localPosition;
		// The collider's 160 by 60 size is the area a touch must land in.
		button.GetComponent<BoxCollider2D>().size = new Vector2(BUTTON_WIDTH, BUTTON_HEIGHT);
		// The text's upper-left corner goes to the button's world position, so this must run after
		// the button is parented and placed.
		new ShadowText(true, button.transform.position, TextManager.GetText(textKey), MessagePopup.FontName(),
					   MessagePopup.FONT_SIZE, Color.white, MessagePopup.DEPTH, SpriteRendererAnchor.UpperLeft, button.transform);
		return button.transform;
	}
	#endregion
}
