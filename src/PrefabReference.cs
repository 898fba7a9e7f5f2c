using UnityEngine;

/// <summary>
/// Stands in the layout for a prefab that is only made when first asked for; the copy is placed
/// under this object.
/// </summary>
public class PrefabReference : MonoBehaviour
{
	public GameObject prefab;

	GameObject m_instance;

	public T GetInstance<T>() where T : Component
	{
		if (!m_instance)
		{
			m_instance = prefab ? Instantiate(prefab) : new GameObject(name);
			m_instance.transform.parent = transform;
			m_instance.transform.localPosition = Vector3.zero;
			m_instance.transform.localScale = Vector3.one;
			m_instance.SetActive(true);
		}
		T component = m_instance.GetComponent<T>();
		if (component == null)
		{
			component = m_instance.AddComponent<T>();
		}
		return component;
	}
}
