// Stand-in for the Unity engine: UnityEngine.GameObject (components, active state, tag/layer, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isPrefab;		// a prefab asset: never in the scene, never wakes
		internal bool m_constructing;	// being built by Instantiate: does not wake yet
		internal bool m_dontDestroyOnLoad;
		Transform m_transform;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool constructing)
		{
			this.name = name;
			m_constructing = constructing;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored as the layer here, while Unity keeps layers within 0 to 31 and logs an
		/// error for a value outside that range.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, and CompareTag simply compares strings,
		/// while Unity throws when a tag that is not defined in the project's tag list is set.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_isPrefab || m_constructing || m_destroyed)
					return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			Lifecycle.OnActiveChanged(this, wasActive);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: " + componentType + " is not a component type");
				return null;
			}
			if (componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: a GameObject already has a Transform");
				return null;
			}
			foreach (object attribute in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent require = (RequireComponent)attribute;
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null && !required.IsAbstract)
						AddComponent(required);
				}
			}
			Component component = Lifecycle.CreateComponent(componentType);
			AttachComponent(component);
			if (activeInHierarchy)
				Lifecycle.Wake(component);
			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			EngineLoop.RegisterComponent(component);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.IsDestroyed)
					return component;
			}
			return null;
		}

		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			Collect(type, result, false, false);
			return result.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			Collect(type, result, true, includeInactive);
			return result.Count > 0 ? result[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			Collect(type, result, true, includeInactive);
			return result.ToArray();
		}

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			Component[] found = GetComponentsInParent(type, includeInactive);
			return found.Length > 0 ? found[0] : null;
		}

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			for (Transform current = m_transform; current != null; current = current.parent)
			{
				if (includeInactive || current.gameObject.activeInHierarchy)
					current.gameObject.Collect(type, result, false, true);
			}
			return result.ToArray();
		}

		/// <summary>Components of this object (and, with children, of its descendants, depth first) that are of the type.</summary>
		void Collect(Type type, List<Component> result, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !activeInHierarchy)
				return;
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component) && !component.IsDestroyed)
					result.Add(component);
			}
			if (!children)
				return;
			foreach (Transform child in m_transform.m_children)
				child.gameObject.Collect(type, result, true, includeInactive);
		}

		static T[] Cast<T>(Component[] components)
		{
			T[] result = new T[components.Length];
			for (int i = 0; i < components.Length; i++)
				result[i] = (T)(object)components[i];
			return result;
		}

		// ---- messages ----

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Lifecycle.SendMessageTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
