using UnityEngine;

public static class TransformUtils
{
	/// <summary>
	/// Instantiates original under parent. resetTransform puts the copy at the parent's origin with
	/// no rotation and unit scale; matchLayer gives the copy and its children the parent's layer.
	/// </summary>
	public static T Instantiate<T>(T original, Transform parent, bool resetTransform = false, bool matchLayer = false) where T : Object
	{
		T instance = Object.Instantiate(original, parent);

		Transform transform = GetTransform(instance);
		if (transform != null)
		{
			if (resetTransform)
			{
				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;
				transform.localScale = Vector3.one;
			}

			if (matchLayer && parent != null)
			{
				SetLayerRecursively(transform, parent.gameObject.layer);
			}
		}

		return instance;
	}

	public static void SetLayerRecursively(Transform transform, int layer)
	{
		transform.gameObject.layer = layer;
		for (int i = 0; i < transform.childCount; ++i)
		{
			SetLayerRecursively(transform.GetChild(i), layer);
		}
	}

	private static Transform GetTransform(Object obj)
	{
		GameObject gameObject = obj as GameObject;
		if (gameObject != null)
		{
			return gameObject.transform;
		}

		Component component = obj as Component;
		if (component != null)
		{
			return component.transform;
		}

		return null;
	}
}
