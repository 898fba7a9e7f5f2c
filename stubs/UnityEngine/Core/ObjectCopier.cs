// Stand-in for the Unity engine: Instantiate's copying (the object, its children and its components' fields, references inside pointed at the copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCopier
	{
		const BindingFlags k_fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace, bool setPosition, Vector3 position, Quaternion rotation)
		{
			// Logs an error and returns null for a null original, unlike Unity, which throws an
			// ArgumentException.
			if (original == null)
			{
				Debug.LogError("Instantiate: the Object you want to instantiate is null.");
				return null;
			}
			GameObject sourceObject = original as GameObject;
			if (sourceObject == null && original is Component)
				sourceObject = ((Component)original).gameObject;
			if (sourceObject == null)
				return CopyPlainObject(original);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyShell(sourceObject, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, true);
			}
			copy.name = sourceObject.name + "(Clone)";

			Transform copyTransform = copy.transform;
			Transform sourceTransform = sourceObject.transform;
			if (setPosition)
			{
				copyTransform.AttachTo(parent);
				copyTransform.position = position;
				copyTransform.rotation = rotation;
			}
			else if (parent != null && instantiateInWorldSpace)
			{
				copyTransform.AttachTo(parent);
				copyTransform.position = sourceTransform.position;
				copyTransform.rotation = sourceTransform.rotation;
			}
			else
				copyTransform.AttachTo(parent);

			foreach (object value in map.Values)
			{
				if (value is GameObject)
					((GameObject)value).m_constructing = false;
			}
			if (copy.activeInHierarchy)
				Lifecycle.ActivateTree(copy);
			return (Object)map[original];
		}

		/// <summary>The objects and components of the hierarchy, unwoken, with the transforms' local values.</summary>
		static GameObject CopyShell(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.m_activeSelf = source.m_activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.hideFlags = source.hideFlags;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.m_components)
			{
				if (component is Transform || component.IsDestroyed)
					continue;
				Component componentCopy = Lifecycle.CreateComponent(component.GetType());
				if (component is Behaviour)
					((Behaviour)componentCopy).m_enabled = ((Behaviour)component).m_enabled;
				copy.AttachComponent(componentCopy);
				map[component] = componentCopy;
			}
			foreach (Transform child in source.transform.m_children)
			{
				if (child.gameObject.IsDestroyed)
					continue;
				CopyShell(child.gameObject, map).transform.AttachTo(copy.transform);
			}
			return copy;
		}

		static Object CopyPlainObject(Object original)
		{
			Object copy = original.CloneShallow();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			map[original] = copy;
			CopyFields(original, copy, map, true);
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject)
			{
				Lifecycle.CallNoArgument(copy, "Awake");
				Lifecycle.CallNoArgument(copy, "OnEnable");
			}
			return copy;
		}

		/// <summary>The engine's own fields (ids, lifecycle state) stay; the rest are serialised fields and are copied.</summary>
		static bool IsCoreType(Type type)
		{
			return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) ||
				type == typeof(MonoBehaviour) || type == typeof(ScriptableObject) || type == typeof(Transform) || type == typeof(GameObject);
		}

		/// <summary>Copies the instance fields (public and private) of the kinds the engine serialises; others keep the copy's own value.</summary>
		static void CopyFields(object source, object destination, Dictionary<object, object> map, bool skipCore)
		{
			for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (skipCore && IsCoreType(type))
					continue;
				foreach (FieldInfo field in type.GetFields(k_fields))
				{
					// Private fields are copied here like public ones unless marked NonSerialized;
					// Unity copies a private field only when it carries SerializeField, so in
					// Unity the clone keeps its own initial value for every other private field.
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || !IsSerialisable(field.FieldType))
						continue;
					field.SetValue(destination, CopyValue(field.GetValue(source), map));
				}
			}
		}

		static bool IsSerialisable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
				return true;
			if (typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return type.GetArrayRank() == 1 && IsSerialisable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerialisable(type.GetGenericArguments()[0]);
			if (type.IsValueType)
				return !type.IsGenericType || type.GetGenericTypeDefinition() != typeof(Nullable<>);
			return type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) &&
				type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			Type type = value.GetType();
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (type.IsValueType || value is string)
				return value;
			object existing;
			// A class instance reached twice through the map stays shared in the copy, and cycles
			// are kept; Unity serialises plain classes by value, so without SerializeReference
			// each field there gets its own copy.
			if (map.TryGetValue(value, out existing))
				return existing;
			if (type.IsArray)
			{
				Array sourceArray = (Array)value;
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), sourceArray.Length);
				map[value] = arrayCopy;
				for (int i = 0; i < sourceArray.Length; i++)
					arrayCopy.SetValue(CopyValue(sourceArray.GetValue(i), map), i);
				return arrayCopy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				map[value] = listCopy;
				foreach (object item in (IList)value)
					listCopy.Add(CopyValue(item, map));
				return listCopy;
			}
			if (!IsSerialisable(type))
				return value;
			object objectCopy;
			try
			{
				objectCopy = Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				objectCopy = RuntimeHelpers.GetUninitializedObject(type);
			}
			map[value] = objectCopy;
			CopyFields(value, objectCopy, map, false);
			return objectCopy;
		}
	}
}
