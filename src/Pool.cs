using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Reuses spawned copies of prefabs: Despawn deactivates a copy and keeps it for the next Spawn of
/// the same prefab; objects the pool did not spawn are destroyed.
/// </summary>
public static class Pool
{
	[Serializable]
	public class Preallocation
	{
	}

	static Dictionary<Object, Stack<Object>> s_free = new Dictionary<Object, Stack<Object>>();
	static Dictionary<GameObject, Object> s_prefabOfInstance = new Dictionary<GameObject, Object>();
	static Dictionary<GameObject, Object> s_spawnedOfInstance = new Dictionary<GameObject, Object>();

	static GameObject GetGameObject(Object obj)
	{
		if (obj is GameObject)
			return (GameObject)obj;

		if (obj is Component)
			return ((Component)obj).gameObject;

		return null;
	}

	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Object
	{
		if (!prefab)
			return null;

		T instance = null;
		Stack<Object> free;

		if (s_free.TryGetValue(prefab, out free))
		{
			while (free.Count > 0 && !instance)
				instance = free.Pop() as T;
		}

		if (instance)
		{
			GameObject instanceObject = GetGameObject(instance);
			instanceObject.transform.position = position;
			instanceObject.transform.rotation = rotation;
			instanceObject.SetActive(true);
		}
		else
		{
			instance = Object.Instantiate(prefab, position, rotation);
			GameObject instanceObject = GetGameObject(instance);

			if (instanceObject)
			{
				s_prefabOfInstance[instanceObject] = prefab;
				s_spawnedOfInstance[instanceObject] = instance;
			}
		}

		return instance;
	}

	/// <summary>
	/// Forgets the copies of a spawner's list that went inactive, and despawns those left behind x.
	/// </summary>
	public static void DespawnBehind(List<GameObject> spawned, float x)
	{
		for (int i = spawned.Count - 1; i >= 0; i--)
		{
			GameObject instance = spawned[i];

			if (!instance || !instance.activeSelf)
			{
				spawned.RemoveAt(i);
			}
			else if (instance.transform.position.x < x)
			{
				spawned.RemoveAt(i);
				Despawn(instance);
			}
		}
	}

	/// <summary>
	/// Moves a spawner's copies with the location's origin.
	/// </summary>
	public static void Shift(List<GameObject> spawned, Vector3 offset)
	{
		foreach (GameObject instance in spawned)
		{
			if (instance)
				instance.transform.position += offset;
		}
	}

	public static void Despawn(Component instance)
	{
		if (instance)
			Despawn(instance.gameObject);
	}

	public static void Despawn(GameObject instance)
	{
		if (!instance)
			return;

		Object prefab;

		if (!s_prefabOfInstance.TryGetValue(instance, out prefab) || !prefab)
		{
			s_prefabOfInstance.Remove(instance);
			s_spawnedOfInstance.Remove(instance);
			Object.Destroy(instance);
			return;
		}

		if (!instance.activeSelf)
			return;

		instance.SetActive(false);

		Stack<Object> free;

		if (!s_free.TryGetValue(prefab, out free))
		{
			free = new Stack<Object>();
			s_free[prefab] = free;
		}

		free.Push(s_spawnedOfInstance[instance]);
	}
}
