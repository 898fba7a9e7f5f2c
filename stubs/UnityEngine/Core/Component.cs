// Stand-in for the Unity engine: UnityEngine.Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		// lifecycle state kept by the frame loop
		internal bool m_awoken;
		internal bool m_enableCalled;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		/// <summary>
		/// In this stub this is null when the component has no GameObject; in Unity every live
		/// component belongs to one.
		/// </summary>
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }

		internal override string GetNameInternal() { return m_gameObject != null ? m_gameObject.name : base.GetNameInternal(); }

		internal override void SetNameInternal(string value)
		{
			if (m_gameObject != null)
				m_gameObject.name = value;
			else
				base.SetNameInternal(value);
		}

		internal override bool IsDestroyed { get { return m_destroyed || (m_gameObject != null && m_gameObject.m_destroyed); } }

		/// <summary>Whether the frame loop treats this component as switched on (Behaviours can be disabled).</summary>
		internal virtual bool IsEnabledFlag { get { return true; } }

		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
	}
}
