using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset describing how a run starts: the player prefab, the NPC shown before the player appears and
/// the delays between them.
/// </summary>
public class StartingMount : MonoBehaviour
{
	public Player playerPrefab;
	public List<Attachment> playerAttachments = new List<Attachment>();
	public float playerSpawnDelay = 0.0f;

	public GameObject npc;
	public bool useDefaultPlayerNPC = false;
	public Vector2 npcOffset;
	public float npcSpawnDelay = 0.0f;

	public List<SpawnParams> excludeTitleSpawnParams = new List<SpawnParams>();
}
