using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of GUI elements made from one prefab and laid out under this object: each element is
/// placed elementOffset from the one before (Start), the row is centred on this object (Centre),
/// or each element takes the room its SizeOffset gives, spacing where it gives none (Custom).
/// </summary>
public class GUIElementList : MonoBehaviour
{
	public enum Alignment
	{
		Start,
		Centre,
		Custom
	}

	public GUIElement_Base elementPrefab;
	public Vector3 elementOffset = new Vector3(0f, -105f, 0f);
	public float spacing = 105f;
	public Alignment alignment = Alignment.Start;

	List<GUIElement_Base> m_elements = new List<GUIElement_Base>();

	public int ElementCount
	{
		get { return m_elements.Count; }
	}

	/// <summary>
	/// The offset from this object to the end of the last element.
	/// </summary>
	public Vector3 AccumulatedSizeOffset
	{
		get
		{
			if (alignment == Alignment.Custom)
			{
				Vector3 offset = Vector3.zero;
				foreach (GUIElement_Base element in m_elements)
				{
					offset.y -= GetCustomStep(element);
				}
				return offset;
			}
			return elementOffset * m_elements.Count;
		}
	}

	public T AddElement<T>() where T : GUIElement_Base
	{
		GameObject elementObject;
		if (elementPrefab)
		{
			elementObject = Instantiate(elementPrefab.gameObject);
			elementObject.name = elementPrefab.name;
		}
		else
		{
			elementObject = new GameObject(typeof(T).Name);
		}
		elementObject.transform.parent = transform;
		elementObject.transform.localPosition = elementOffset * m_elements.Count;
		elementObject.transform.localScale = Vector3.one;
		elementObject.layer = gameObject.layer;
		elementObject.SetActive(true);
		T element = elementObject.GetComponent<T>();
		if (element == null)
		{
			element = elementObject.AddComponent<T>();
		}
		m_elements.Add(element);
		return element;
	}

	public void ClearElements()
	{
		foreach (GUIElement_Base element in m_elements)
		{
			if (element)
			{
				element.gameObject.SetActive(false);
				Destroy(element.gameObject);
			}
		}
		m_elements.Clear();
	}

	public void RemoveElementAt(int index)
	{
		GUIElement_Base element = m_elements[index];
		m_elements.RemoveAt(index);
		if (element)
		{
			element.gameObject.SetActive(false);
			Destroy(element.gameObject);
		}
	}

	/// <summary>
	/// Adds or removes elements at the end until the list holds count elements.
	/// </summary>
	public void Resize(int count)
	{
		while (m_elements.Count > count)
		{
			RemoveElementAt(m_elements.Count - 1);
		}
		while (m_elements.Count < count)
		{
			AddElement<GUIElement_Base>();
		}
		UpdateElementPositions();
	}

	public T GetElementAt<T>(int index) where T : GUIElement_Base
	{
		GUIElement_Base element = m_elements[index];
		T typed = element as T;
		if (typed == null && element)
		{
			typed = element.GetComponent<T>();
		}
		return typed;
	}

	public T FindElement<T>(Predicate<T> match) where T : GUIElement_Base
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			T element = GetElementAt<T>(i);
			if (element != null && match(element))
			{
				return element;
			}
		}
		return null;
	}

	public int FindElementIndex<T>(Predicate<T> match) where T : GUIElement_Base
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			T element = GetElementAt<T>(i);
			if (element != null && match(element))
			{
				return i;
			}
		}
		return -1;
	}

	public void ForEachElement<T>(Action<T> action) where T : GUIElement_Base
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			T element = GetElementAt<T>(i);
			if (element != null)
			{
				action(element);
			}
		}
	}

	public void ReverseElements()
	{
		m_elements.Reverse();
		UpdateElementPositions();
	}

	public void UpdateElementPositions()
	{
		if (alignment == Alignment.Custom)
		{
			Vector3 position = Vector3.zero;
			foreach (GUIElement_Base element in m_elements)
			{
				element.transform.localPosition = position;
				position.y -= GetCustomStep(element);
			}
			return;
		}
		Vector3 start = Vector3.zero;
		if (alignment == Alignment.Centre && m_elements.Count > 1)
		{
			start = -(elementOffset * (m_elements.Count - 1)) * 0.5f;
		}
		for (int i = 0; i < m_elements.Count; i++)
		{
			m_elements[i].transform.localPosition = start + elementOffset * i;
		}
	}

	float GetCustomStep(GUIElement_Base element)
	{
		float height = element.SizeOffset.y;
		return height > 0f ? height : spacing;
	}

	void Awake()
	{
		// A template kept in the scene under the list is not an entry itself.
		if (elementPrefab && elementPrefab.transform.parent == transform)
		{
			elementPrefab.gameObject.SetActive(false);
		}
	}
}
