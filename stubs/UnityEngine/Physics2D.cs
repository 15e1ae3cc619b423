// Stand-in of the Unity engine: the box colliders by which a touch finds what it touched.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	// A box of size around its transform's position (plus center).
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		public Vector2 center;
	}

	public static class Physics2D
	{
		// The collider at a world point; of several, the one made last lies on top.
		public static Collider2D OverlapPoint(Vector2 point)
		{
			System.Collections.Generic.List<GameObject> objects = EngineHost.LiveObjects();
			for(int i = objects.Count - 1; i >= 0; i--)
			{
				BoxCollider2D box = objects[i].GetComponent<BoxCollider2D>();
				if(box == null || !box.enabled || !objects[i].active)
				{
					continue;
				}
				Vector3 p = box.transform.position;
				if(System.Math.Abs(point.x - p.x - box.center.x) <= box.size.x * 0.5f
					&& System.Math.Abs(point.y - p.y - box.center.y) <= box.size.y * 0.5f)
				{
					return box;
				}
			}
			return null;
		}
	}
}
