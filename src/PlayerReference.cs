using UnityEngine;

/// <summary>
/// Asset naming the player prefab of an equipment, its title-screen NPC and its attachment.
/// </summary>
public class PlayerReference : MonoBehaviour
{
	public Player playerPrefab;
	public GameObject npcPrefab;
	public Attachment playerAttachment;
}
