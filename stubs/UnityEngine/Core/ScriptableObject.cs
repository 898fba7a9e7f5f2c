// Stand-in for the Unity engine: UnityEngine.ScriptableObject, a data object not attached to a GameObject.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		/// <summary>Creates the object and sends it Awake and OnEnable, as the engine does.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("CreateInstance: " + type + " is not a ScriptableObject type");
				return null;
			}
			ScriptableObject instance;
			try
			{
				instance = (ScriptableObject)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				instance = (ScriptableObject)RuntimeHelpers.GetUninitializedObject(type);
			}
			Lifecycle.SetSerializedDefaults(instance, 0);
			Lifecycle.CallNoArgument(instance, "Awake");
			Lifecycle.CallNoArgument(instance, "OnEnable");
			return instance;
		}
	}
}
