// Stand-in for the Unity engine: UnityEngine.Transform, the position/rotation/scale hierarchy of GameObjects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent))
				return;
			for (Transform ancestor = parent; ancestor != null; ancestor = ancestor.m_parent)
			{
				if (ancestor == this)
				{
					Debug.LogError("SetParent: a transform cannot be parented to itself or its child");
					return;
				}
			}
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			AttachTo(parent);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = m_parent != null ? m_parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			Lifecycle.OnActiveChanged(gameObject, wasActive);
		}

		/// <summary>Moves this transform under the parent (last sibling) without keeping world values or waking anything.</summary>
		internal void AttachTo(Transform parent)
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);
		}

		static float Divide(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root
		{
			get
			{
				Transform current = this;
				while (current.m_parent != null)
					current = current.m_parent;
				return current;
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		/// <summary>A descendant by name, or by a path of names separated by '/'; inactive ones included.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				if (part == "..")
					next = current.m_parent;
				else
				{
					foreach (Transform child in current.m_children)
					{
						if (child.name == part)
						{
							next = child;
							break;
						}
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public void DetachChildren()
		{
			foreach (Transform child in m_children.ToArray())
				child.SetParent(null, true);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform current = this; current != null; current = current.m_parent)
			{
				if (current == parent)
					return true;
			}
			return false;
		}

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// ---- local values ----

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		// ---- world values ----

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Multiplies the scales component by component and ignores the parents' rotations, unlike
		/// Unity, whose lossy scale comes from the full world matrix and so differs under rotated,
		/// non-uniformly scaled parents.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		// ---- conversions between local and world space ----

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return m_parent != null ? m_parent.TransformPoint(inParent) : inParent;
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = m_parent != null ? m_parent.InverseTransformPoint(point) : point;
			Vector3 unrotated = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(Divide(unrotated.x, m_localScale.x), Divide(unrotated.y, m_localScale.y), Divide(unrotated.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}
}
