/*
 * Holds a pair of prefabs and a material's old and new texture names for a replacement; its enable
 * and disable hooks only call the base versions.
 */
using UnityEngine;

public class Item_ReplacePrefab : Item
{
	public GameObject oldPrefab;

	public GameObject newPrefab;

	public string materialName;

	public string oldTextureName;

	public string newTextureName;

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}
}
