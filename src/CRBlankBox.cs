using UnityEngine;
using EasyMotion2D;

/// <summary>
/// A box filled with one colour, its origin at the rect's corner.
/// </summary>
public class CRBlankBox
{
	private SpriteRenderer _render = null;

	public CRBlankBox(bool active, Rect rect, Color color, int depth, string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(SpriteRenderer));
		go.transform.parent = parent;
		go.transform.position = new Vector3(rect.x, rect.y, 0.0f);
		_render = go.GetComponent<SpriteRenderer>();
		_render.color = color;
		_render.depth = depth;
		go.SetActiveRecursively(active);
	}

	public SpriteRenderer render
	{
		get { return _render; }
	}
}
