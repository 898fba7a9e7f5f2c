// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object (names, ids, Instantiate, Destroy, the "destroyed equals null" rule).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextInstanceId = 1;

		int m_instanceId = s_nextInstanceId++;
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetNameInternal(); }
			set { SetNameInternal(value); }
		}

		public HideFlags hideFlags { get; set; }

		internal virtual string GetNameInternal() { return m_name; }
		internal virtual void SetNameInternal(string value) { m_name = value; }

		/// <summary>True once the object is destroyed (the engine then treats it as null).</summary>
		internal virtual bool IsDestroyed { get { return m_destroyed; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			if (ReferenceEquals(this, other))
				return true;
			if (other == null)
				return IsDestroyed;
			return false;
		}

		public override int GetHashCode() { return m_instanceId; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x.IsDestroyed;
			bool yNull = ReferenceEquals(y, null) || y.IsDestroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.IsDestroyed; }

		/// <summary>A field-by-field copy with a fresh id (used by Instantiate for objects that are neither GameObjects nor Components).</summary>
		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_instanceId = s_nextInstanceId++;
			copy.m_destroyed = false;
			return copy;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original) { return ObjectCopier.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return ObjectCopier.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return ObjectCopier.Instantiate(original, null, false, true, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// ---- Destroy ----

		/// <summary>Destroys the object at the end of the frame (or after t seconds of scaled time).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
				return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (obj == null)
				return;
			EngineLoop.DestroyNow(obj);
		}

		/// <summary>The stand-in has one scene that is never unloaded, so this only records the wish.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject;
			if (gameObject == null && target is Component)
				gameObject = ((Component)target).gameObject;
			if (gameObject != null)
				gameObject.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
				result[i] = (T)found[i];
			return result;
		}

		/// <summary>Active objects only, as the engine does.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject gameObject in EngineLoop.SceneGameObjects())
			{
				if (!gameObject.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(gameObject))
					result.Add(gameObject);
				foreach (Component component in gameObject.m_components)
				{
					if (type.IsInstanceOfType(component) && !component.IsDestroyed)
						result.Add(component);
				}
			}
			return result.ToArray();
		}
	}
}
