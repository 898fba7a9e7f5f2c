// Stand-in for the Unity engine: 3D and 2D colliders, 2D effectors and 2D physics materials. No physics is
// simulated; they hold the shapes and settings scripts set and read.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }

		public float friction { get; set; } = 0.4f;
		public float bounciness { get; set; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public Vector2 offset { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public float density { get; set; } = 1f;
		public Bounds bounds { get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); } }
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

		public int pointCount { get { return m_points.Length; } }
		public int edgeCount { get { return m_points.Length > 0 ? m_points.Length - 1 : 0; } }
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

		public int pathCount { get { return 1; } }
		public int GetTotalPointCount() { return m_points.Length; }
	}

	public class Effector2D : Behaviour
	{
		public bool useColliderMask { get; set; } = true;
		public int colliderMask { get; set; } = -1;
	}

	public class PlatformEffector2D : Effector2D
	{
		public bool useOneWay { get; set; } = true;
		public bool useOneWayGrouping { get; set; }
		public bool useSideFriction { get; set; }
		public bool useSideBounce { get; set; }
		public float surfaceArc { get; set; } = 180f;
		public float sideArc { get; set; }
		public float rotationalOffset { get; set; }
	}
}
