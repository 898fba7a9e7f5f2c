/*
 * Holds costume image names; CurrentImageName returns imageName and ignores hardImageName.
 */
using UnityEngine;

public class Item_Costume : Item
{
	[Header("Costume")]
	public string imageName = string.Empty;

	public string hardImageName = string.Empty;

	public string CurrentImageName
	{
		get
		{
			return imageName;
		}
	}
}
