// Stand-in for the Unity engine: 3D and 2D colliders, 2D effectors and 2D physics materials. No physics is
// simulated; they hold the shapes and settings scripts set and read.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] m_points = new Vector2[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		// The engine hands out and takes in copies.
		public Vector2[] points
		{
			get { return (Vector2[])m_points.Clone(); }
			set { m_points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		Vector2[] m_points = new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		// The engine hands out and takes in copies.
		public Vector2[] points
		{
			get { return (Vector2[])m_points.Clone(); }
			set { m_points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
		}
	}

	public class Effector2D : Behaviour
	{
		public bool useColliderMask { get; set; } = true;
	}

	public class PlatformEffector2D : Effector2D
	{
		public bool useOneWay { get; set; } = true;
		public float surfaceArc { get; set; } = 180f;
		public float sideArc { get; set; }
	}
}
