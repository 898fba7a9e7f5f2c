/*
 * Converts objects to and from a tree of Hashtables, ArrayLists and scalars by reflecting over
 * public fields, and rebuilds typed objects from that tree. Serialise walks an object recursively
 * and writes the marker keys "_name", "_type", "_siblings" and "_ref". Deserialise reads the same
 * keys back, creating inactive GameObjects for serialisable components and filling each field from
 * the entry of the same name. Other components and ScriptableObjects are stored as reference
 * strings that a SerialisationManager singleton hands out and resolves, so references survive in
 * either direction only when that manager is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

public static class SerialisationUtils
{
	private const int MaxSerialiseDepth = 10;
	private static string ManagerPath = "Assets/Game/Prefabs/Managers/SerialisationManager.prefab";

	// serialisation

	public static object Serialise(object obj, int depth = 0)
	{
		// Depth is incremented before the test, so a top-level call runs at 1 and a value nested
		// nine levels below it reaches 10 and becomes null; at most nine levels produce data.
		if ((depth = depth + 1) >= SerialisationUtils.MaxSerialiseDepth)
		{
			return null;
		}

		if (obj == null)
		{
			return null;
		}

		Type type = obj.GetType();

		// scalar types

		if (type.IsPrimitive || type == typeof(string))
		{
			// Primitives and strings pass through unchanged, and enums are written by name so that
			// Deserialise can parse them back with Enum.Parse.
			return obj;
		}
 		else if (type.IsEnum)
		{
			return obj.ToString();
		}

		// serialise array

		if (type.GetInterface("IList") != null)
		{
			// Arrays and lists are matched here by the IList interface name, and each element is
			// serialised from the already incremented depth, so element nesting counts toward the
			// cap.
			IList list = (IList)obj;
			ArrayList result = new ArrayList(list.Count);
			foreach (object el in list)
			{
				result.Add(SerialisationUtils.Serialise(el, depth));
			}
			return result;
		}

		// serialise class or valuetype

		if (type.IsClass)
		{
			// Serialisable components are stored by value: the GameObject's name, the component's
			// own fields, and the fields of every other component on that object except those
			// whose exact type is Transform.
			if (type.IsSubclassOf(typeof(SerialisableComponent)))
			{
				Component component = (Component)obj;
 				GameObject gameObject = component.gameObject;

				Hashtable result = new Hashtable();
				result["_name"] = gameObject.name;
				SerialiseComponent(component, result, depth);

				List<Component> siblings = new List<Component>(gameObject.GetComponents(typeof(Component)));
				siblings.Remove(component);
				siblings.RemoveAll((Component c) => c.GetType() == typeof(Transform));
				if (siblings.Count > 0)
				{
					ArrayList list = new ArrayList();
					foreach (Component sibling in siblings)
					{
						Hashtable sibResult = new Hashtable();
						SerialiseComponent(sibling, sibResult, depth);
						list.Add(sibResult);
					}
					result["_siblings"] = list;
				}

				return result;
			}
			else if (type.IsSubclassOf(typeof(Component)))
			{
				Hashtable result = new Hashtable();
				// Any other component is stored only as a reference string from the manager, and
				// ScriptableObjects below are handled the same way.
				result["_ref"] = AddReference((Component)obj);
				return result;
			}
			else if (type.IsSubclassOf(typeof(ScriptableObject)))
			{
				Hashtable result = new Hashtable();
				result["_ref"] = AddReference((ScriptableObject)obj);
				return result;
			}
			else
			{
				// Plain classes become a table of their public fields keyed by field name, with
				// each value serialised recursively.
				Hashtable result = new Hashtable();

				// add instance fields to hashtable
				FieldInfo[] fields = type.GetFields();
				foreach (FieldInfo field in fields)
				{
					object val = field.GetValue(obj);
					result[field.Name] = SerialisationUtils.Serialise(val, depth);
				}

				return result;
			}
		}
		else if (type.IsValueType)
		{
			// Structs get the same table of public fields, but static fields are skipped.
			Hashtable result = new Hashtable();
			FieldInfo[] fields = type.GetFields();
			foreach (FieldInfo field in fields)
			{
				if (!field.IsStatic)
				{
					object val = field.GetValue(obj);
					result[field.Name] = SerialisationUtils.Serialise(val, depth);
				}
			}
			return result;
		}

		return "Unhandled type: " + type.Name;
	}

	private static void SerialiseComponent(Component component, Hashtable hashtable, int depth)
	{
		// The full type name lets DeserialiseComponent find and add the same component type again.
		hashtable["_type"] = component.GetType().FullName;

		// add instance fields to hashtable
		FieldInfo[] fields = component.GetType().GetFields();
		foreach (FieldInfo field in fields)
		{
			object val = field.GetValue(component);
			hashtable[field.Name] = SerialisationUtils.Serialise(val, depth);
		}
	}

	// deserialisation

	public static object Deserialise(Type type, object value, Transform parent = null)
	{
		// scalar types

		if (type == typeof(int))
		{
			// Numbers are expected as doubles, as a JSON parser produces them, and the cast
			// truncates, so 3.9 becomes 3. Numeric strings are parsed, and anything else,
			// including null from a missing key, gives 0.
			if (value is double) return (int)((double)value);
			int val;
			if (value is string && int.TryParse((string)value, out val)) return val;
			return 0;
		} 
		else if (type == typeof(float))
		{
			if (value is double) return (float)((double)value);
			float val;
			if (value is string && float.TryParse((string)value, out val)) return val;
			return 0f;
		} 
		else if (type == typeof(bool))
		{
			if (value is bool) return (bool)value;
			bool val;
			if (value is string && bool.TryParse((string)value, out val)) return val;
			return false;
		} 
		else if (type == typeof(string))
		{
			return value != null ? value.ToString() : null;
		}
		else if (type.IsEnum)
		{
			// A missing value gives the enum's zero value; otherwise the stored name is parsed,
			// which throws if it names no member.
			if (value == null) return Activator.CreateInstance(type);
			return Enum.Parse(type, value.ToString());
		}

		// deserialise array

		if (type.IsArray)
		{
			if (value == null) return null;
			ArrayList list = (ArrayList)value;
			// Arrays are built through their constructor taking a length, so the ArrayList's count
			// fixes the size before the elements are filled by index.
			IList result = (IList)type.GetConstructors()[0].Invoke(new object[] { list.Count });
			Type elType = type.GetElementType();
			int i = 0;
			foreach (object el in (ArrayList)value)
			{
				result[i++] = SerialisationUtils.Deserialise(elType, el, parent);
			}
			return result;
		}

		// deserialise list

		if (type.GetInterface("IList") != null)
		{
			if (value == null) return null;
			// Lists are created by calling the first public constructor with no arguments and are
			// then filled in order. The element type comes from the generic argument, for example
			// int for List<int>.
			IList result = (IList)type.GetConstructors()[0].Invoke(null);
			Type elType = type.GetElementType();
			if (type.IsGenericType)
			{
				elType = type.GetGenericArguments()[0];
			}
			foreach (object el in (ArrayList)value)
			{
				result.Add(SerialisationUtils.Deserialise(elType, el, parent));
			}

			return result;
		}

		// deserialise class or valuetype

		if (type.IsClass)
		{
			// Anything other than a Hashtable, null included, deserialises to null.
			if (value == null)
			{
				return null;
			}
			else if (value.GetType() != typeof(Hashtable))
			{
				return null;
			}

			Hashtable hashtable = (Hashtable)value;

			if (type.IsSubclassOf(typeof(SerialisableComponent)))
			{
				// create an inactive owner gameobject for this component
                GameObject gameObject = new GameObject(HashtableUtils.GetString(hashtable, "_name", String.Empty));
                // The new object starts inactive so that added components do not get OnEnable
                // before their fields are set. It then becomes the parent for any serialisable
                // components nested in this one's fields.
                gameObject.SetActive(false);
                gameObject.transform.parent = parent;
				parent = gameObject.transform;

                object result = DeserialiseComponent(hashtable, gameObject, parent);

				// deserialise sibling components
				ArrayList list = HashtableUtils.GetArrayList(hashtable, "_siblings");
				foreach (Hashtable sibHashable in list)
				{
					DeserialiseComponent(sibHashable, gameObject, parent);
				}

				return result;
			}
			else if (type.IsSubclassOf(typeof(Component)) ||
				type.IsSubclassOf(typeof(ScriptableObject)))
			{
				// References resolve through the manager, and with no manager the result is null.
				string instanceID = HashtableUtils.GetString(hashtable, "_ref", String.Empty);
				return GetReference(instanceID);
			}
			else
			{
				// find default constructor with no parameters
				ConstructorInfo[] constructors = type.GetConstructors();
				// Only a public parameterless constructor is used, and a class without one
				// deserialises to null.
				foreach (ConstructorInfo constructor in constructors)
				{
					if (constructor.GetParameters().Length == 0)
					{
						object result = constructor.Invoke(null);
						DeserialiseFields(result, hashtable, parent);
						return result;
					}
				}
			}

			return null;
		}
		else if (type.IsValueType)
		{
			// GetUninitializedObject gives a struct with all fields zero, which DeserialiseFields
			// then fills. The value must be a Hashtable or the cast throws.
			object result = FormatterServices.GetUninitializedObject(type);
			Hashtable hashtable = (Hashtable)value;
			DeserialiseFields(result, hashtable, parent);
			return result;
		}

		return null;
	}

	private static Component DeserialiseComponent(Hashtable hashtable, GameObject gameObject, Transform parent)
	{
		// A "_type" name that cannot be resolved yields null and adds nothing to the GameObject.
		string typeName = HashtableUtils.GetString(hashtable, "_type", String.Empty);
		Type type = typeof(Component);
        if (!String.IsNullOrEmpty(typeName))
        {
            type = FindType(typeName);
            if (type == null)
            {
                return null;
            }
        }

		Component component = gameObject.AddComponent(type);
		DeserialiseFields(component, hashtable, parent);
		return component;
	}

	private static Type FindType(string typeName)
	{
		// Type.GetType with a name that is not assembly-qualified searches only the calling
		// assembly and the core library, so every loaded assembly is then tried in turn and the
		// first match wins.
		Type type = Type.GetType(typeName);
		if (type != null) return type;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			type = assembly.GetType(typeName);
			if (type != null) return type;
		}
		return null;
	}

	private static void DeserialiseFields(object obj, Hashtable hashtable, Transform parent)
	{
		// deserialise instance fields
		FieldInfo[] fields = obj.GetType().GetFields();
		foreach (FieldInfo field in fields)
		{
			if (!field.IsStatic)
			{
				// A field with no entry reads null from the Hashtable, so it falls back to 0,
				// false or null according to its type.
				field.SetValue(obj, SerialisationUtils.Deserialise(field.FieldType, hashtable[field.Name], parent));
			}
		}
	}

	static SerialisationManager GetManager()
	{
		SerialisationManager manager = Singleton<SerialisationManager>.Instance;
		// Unity's overloaded truth test treats a destroyed manager as false, so this returns a
		// real null in that case.
		return manager ? manager : null;
	}

	static string AddReference(UnityEngine.Object obj)
	{
		SerialisationManager manager = GetManager();
		// Without a manager no reference is recorded and an empty id is stored.
		return manager ? manager.AddReference(obj) : String.Empty;
	}

	static UnityEngine.Object GetReference(string refName)
	{
		SerialisationManager manager = GetManager();
		return manager ? manager.GetReference(refName) : null;
	}
}
