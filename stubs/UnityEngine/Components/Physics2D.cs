// Stands in for the Unity engine: 2D body and collider (no physics runs).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		// World units around the object's position; scale is not applied.
		public Vector2 size = new Vector2(1f, 1f);

		public override bool OverlapPoint(Vector2 point) {
			Vector2 d = point - (Vector2)transform.position;
			return System.Math.Abs(d.x) <= size.x / 2f && System.Math.Abs(d.y) <= size.y / 2f;
		}
	}
}
