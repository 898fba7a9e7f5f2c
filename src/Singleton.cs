using UnityEngine;

/// <summary>
/// A MonoBehaviour of which the scene holds one instance, reached through Instance. The instance
/// registers itself in Awake; before that, or for a type that does not derive from Singleton,
/// Instance finds it in the scene.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new one is looked up.
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(T)) as T;
			}
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this as T;
		}
	}

	protected virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
