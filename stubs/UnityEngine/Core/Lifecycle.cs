// Stand-in for the Unity engine: the engine's messages (Awake, OnEnable, Start, Update, ..., SendMessage) found by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal enum Pass { FixedUpdate, Update, LateUpdate }

		sealed class MessageTable
		{
			public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
		}

		const BindingFlags k_declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, MessageTable> s_tables = new Dictionary<Type, MessageTable>();
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_messages = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		static MessageTable TableFor(Type type)
		{
			MessageTable table;
			if (!s_tables.TryGetValue(type, out table))
			{
				table = new MessageTable();
				table.Awake = FindNoArgument(type, "Awake");
				table.OnEnable = FindNoArgument(type, "OnEnable");
				table.Start = FindNoArgument(type, "Start");
				table.FixedUpdate = FindNoArgument(type, "FixedUpdate");
				table.Update = FindNoArgument(type, "Update");
				table.LateUpdate = FindNoArgument(type, "LateUpdate");
				table.OnDisable = FindNoArgument(type, "OnDisable");
				table.OnDestroy = FindNoArgument(type, "OnDestroy");
				s_tables[type] = table;
			}
			return table;
		}

		/// <summary>The most-derived method of this name taking no argument, private ones included.</summary>
		static MethodInfo FindNoArgument(Type type, string name)
		{
			for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
			{
				MethodInfo method = current.GetMethod(name, k_declared, null, Type.EmptyTypes, null);
				if (method != null && !method.IsGenericMethodDefinition)
					return method;
			}
			return null;
		}

		/// <summary>The most-derived method of this name taking no argument or one that accepts the value.</summary>
		internal static MethodInfo FindMessageMethod(Type type, string name, object value)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!s_messages.TryGetValue(type, out byName))
				s_messages[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> candidates;
			if (!byName.TryGetValue(name, out candidates))
			{
				candidates = new List<MethodInfo>();
				for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
				{
					foreach (MethodInfo method in current.GetMethods(k_declared))
					{
						if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
							candidates.Add(method);
					}
				}
				byName[name] = candidates;
			}
			MethodInfo best = null;
			foreach (MethodInfo method in candidates)
			{
				if (best != null && method.DeclaringType != best.DeclaringType)
					break;
				ParameterInfo[] parameters = method.GetParameters();
				bool fits = parameters.Length == 0 || value == null || parameters[0].ParameterType.IsInstanceOfType(value);
				if (!fits)
					continue;
				if (best == null || (value != null) == (parameters.Length == 1))
					best = method;
			}
			return best;
		}

		/// <summary>Calls the method (passing the value if it takes one); an exception is logged, as the engine does.</summary>
		internal static object Call(object target, MethodInfo method, object value)
		{
			ParameterInfo[] parameters = method.GetParameters();
			object[] arguments = null;
			if (parameters.Length == 1)
			{
				Type parameterType = parameters[0].ParameterType;
				if (value == null && parameterType.IsValueType)
					value = Activator.CreateInstance(parameterType);
				arguments = new object[] { value };
			}
			try
			{
				return method.Invoke(target, arguments);
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException ?? exception);
				return null;
			}
		}

		/// <summary>
		/// What the engine's serialiser gives a new object's unset serialized fields: strings empty, arrays and lists
		/// empty, serializable classes a new instance (filled the same way).
		/// </summary>
		internal static void SetSerializedDefaults(object target, int depth)
		{
			for (Type type = target.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsNotSerialized || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) || field.GetValue(target) != null)
						continue;
					Type fieldType = field.FieldType;
					if (fieldType == typeof(string))
						field.SetValue(target, "");
					else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
						field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
					else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
						field.SetValue(target, Activator.CreateInstance(fieldType));
					else if (depth < 6 && fieldType.IsClass && !fieldType.IsAbstract && fieldType.IsSerializable && !typeof(Object).IsAssignableFrom(fieldType)
						&& !typeof(Delegate).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null)
					{
						object instance = Activator.CreateInstance(fieldType);
						SetSerializedDefaults(instance, depth + 1);
						field.SetValue(target, instance);
					}
				}
			}
		}

		internal static Component CreateComponent(Type type)
		{
			try
			{
				Component component = (Component)Activator.CreateInstance(type, true);
				SetSerializedDefaults(component, 0);
				return component;
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException ?? exception);
			}
			catch (MissingMethodException)
			{
			}
			return (Component)RuntimeHelpers.GetUninitializedObject(type);
		}

		internal static void CallNoArgument(object target, string name)
		{
			MethodInfo method = FindNoArgument(target.GetType(), name);
			if (method != null)
				Call(target, method, null);
		}

		// ---- waking and sleeping ----

		/// <summary>Awake (once) and OnEnable for a component on an active object.</summary>
		internal static void Wake(Component component)
		{
			if (component.IsDestroyed)
				return;
			MessageTable table = TableFor(component.GetType());
			if (!component.m_awoken)
			{
				component.m_awoken = true;
				if (table.Awake != null)
					Call(component, table.Awake, null);
			}
			if (!component.m_enableCalled && component.IsEnabledFlag && !component.IsDestroyed && component.gameObject.activeInHierarchy)
			{
				component.m_enableCalled = true;
				if (table.OnEnable != null)
					Call(component, table.OnEnable, null);
			}
		}

		internal static void Sleep(Component component)
		{
			if (!component.m_enableCalled)
				return;
			component.m_enableCalled = false;
			MessageTable table = TableFor(component.GetType());
			if (table.OnDisable != null)
				Call(component, table.OnDisable, null);
		}

		internal static void OnEnabledChanged(Behaviour behaviour)
		{
			if (behaviour.gameObject == null || !behaviour.gameObject.activeInHierarchy)
				return;
			if (behaviour.m_enabled)
				Wake(behaviour);
			else
				Sleep(behaviour);
		}

		internal static void OnActiveChanged(GameObject gameObject, bool wasActive)
		{
			bool nowActive = gameObject.activeInHierarchy;
			if (wasActive == nowActive)
				return;
			if (nowActive)
				ActivateTree(gameObject);
			else
				DeactivateTree(gameObject);
		}

		internal static void ActivateTree(GameObject gameObject)
		{
			foreach (Component component in gameObject.m_components.ToArray())
			{
				if (!gameObject.activeInHierarchy)
					return;
				Wake(component);
			}
			foreach (Transform child in gameObject.transform.m_children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
					ActivateTree(child.gameObject);
			}
		}

		/// <summary>OnDisable for the object and its (self-active) descendants; their coroutines stop.</summary>
		internal static void DeactivateTree(GameObject gameObject)
		{
			foreach (Component component in gameObject.m_components.ToArray())
			{
				Sleep(component);
				if (component is MonoBehaviour)
					Coroutine.StopAll((MonoBehaviour)component);
			}
			foreach (Transform child in gameObject.transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf)
					DeactivateTree(child.gameObject);
			}
		}

		// ---- destroying ----

		internal static void DestroyNow(Object obj)
		{
			if (obj.IsDestroyed)
				return;
			if (obj is GameObject)
				DestroyGameObject((GameObject)obj);
			else if (obj is Transform)
				Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
				DestroyComponent((Component)obj);
			else
			{
				if (obj is ScriptableObject)
				{
					CallNoArgument(obj, "OnDisable");
					CallNoArgument(obj, "OnDestroy");
				}
				obj.m_destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject gameObject)
		{
			if (gameObject.activeInHierarchy)
				DeactivateTree(gameObject);
			DestroySubtree(gameObject);
			Transform parent = gameObject.transform.m_parent;
			if (parent != null)
			{
				parent.m_children.Remove(gameObject.transform);
				gameObject.transform.m_parent = null;
			}
		}

		static void DestroySubtree(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform.m_children.ToArray())
				DestroySubtree(child.gameObject);
			foreach (Component component in gameObject.m_components.ToArray())
				ReleaseComponent(component);
			gameObject.m_destroyed = true;
			EngineLoop.Unregister(gameObject);
		}

		static void DestroyComponent(Component component)
		{
			Sleep(component);
			ReleaseComponent(component);
			component.gameObject.m_components.Remove(component);
		}

		static void ReleaseComponent(Component component)
		{
			if (component.m_destroyed)
				return;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Coroutine.StopAll(behaviour);
				Invoker.Cancel(behaviour, null);
			}
			if (component.m_awoken)
			{
				MethodInfo onDestroy = TableFor(component.GetType()).OnDestroy;
				if (onDestroy != null)
					Call(component, onDestroy, null);
			}
			component.m_destroyed = true;
			EngineLoop.UnregisterComponent(component);
		}

		// ---- per-frame passes ----

		/// <summary>Calls FixedUpdate/Update/LateUpdate on every enabled component of an active object (Start first, once).</summary>
		internal static void RunPass(Pass pass)
		{
			// Scripts are visited in the order their components were registered, and any
			// DefaultExecutionOrder attribute or script execution order setting is ignored, while
			// Unity runs scripts in that configured order.
			foreach (Component component in EngineLoop.s_components.ToArray())
			{
				if (!component.m_enableCalled || component.IsDestroyed)
					continue;
				MessageTable table = TableFor(component.GetType());
				if (!component.m_started)
				{
					if (pass == Pass.LateUpdate)
						continue;
					component.m_started = true;
					if (table.Start != null)
					{
						IEnumerator routine = Call(component, table.Start, null) as IEnumerator;
						if (routine != null && component is MonoBehaviour)
							Coroutine.Start((MonoBehaviour)component, routine, "Start");
					}
					if (!component.m_enableCalled || component.IsDestroyed)
						continue;
				}
				MethodInfo method = pass == Pass.FixedUpdate ? table.FixedUpdate : pass == Pass.Update ? table.Update : table.LateUpdate;
				if (method != null)
					Call(component, method, null);
			}
		}

		/// <summary>SendMessage to one object: every script on it with a fitting method receives it.</summary>
		internal static bool SendMessageTo(GameObject gameObject, string methodName, object value)
		{
			if (!gameObject.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component component in gameObject.m_components.ToArray())
			{
				if (!(component is MonoBehaviour) || component.IsDestroyed)
					continue;
				MethodInfo method = FindMessageMethod(component.GetType(), methodName, value);
				if (method == null)
					continue;
				received = true;
				Call(component, method, value);
			}
			return received;
		}
	}
}
