/*
 * Shows selectedObject while NGUI reports this object selected and defaultObject otherwise,
 * starting unselected.
 */
using UnityEngine;


public class GUISelectedToggle : MonoBehaviour
{
	public GameObject defaultObject;
	public GameObject selectedObject;

	
	void OnSelect (bool isSelected)
	{
		defaultObject.SetActive(!isSelected);
		selectedObject.SetActive(isSelected);
	}

	private void Awake()
	{
		OnSelect(false);
	}



}
