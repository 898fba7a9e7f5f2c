using UnityEngine;

/// <summary>
/// Something a player can carry (a backpack, a hat); identified by its category.
/// </summary>
public class Attachment : MonoBehaviour
{
	public string category = string.Empty;
}
