/*
 * A booster whose copy, on waking, mounts the player onto a loaded player prefab with a clamped
 * pitch and a minimum forward speed. The copy stays alive as long as that mounted player is still
 * current and has time to live.
 */
using UnityEngine;

public class Item_InstantMount : Item_Booster
{
	[Header("Instant Mount")]
	public string playerReferenceName;

	public bool startIgnited;

	public float minSpeed = 10f;

	public float minPitch = -60f;

	public float maxPitch = 60f;

	private Player m_player;

	public override float CurrentProgress
	{
		get
		{
			if (m_player && m_player == Player.Instance)
			{
				return m_player.TimeToLiveRatio;
			}
			return 0f;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Player currentPlayer = Player.Instance;
		Vector3 eulerAngles = currentPlayer.transform.eulerAngles;
		// Euler z lies between 0 and 360, so a value above 180 is a downward tilt. With minPitch
		// at -60, a z of 250 becomes 300, and a z of 90 is capped at maxPitch 60.
		if (eulerAngles.z > 180f)
		{
			eulerAngles.z = Mathf.Max(eulerAngles.z, 360f + minPitch);
		}
		else
		{
			eulerAngles.z = Mathf.Min(eulerAngles.z, maxPitch);
		}
		eulerAngles.x = 0f;
		eulerAngles.y = 0f;
		Quaternion mountRotation = Quaternion.Euler(eulerAngles);
		Vector3 extraVelocity = Vector3.zero;
		if (minSpeed > 0f)
		{
			Vector3 heading = mountRotation * Vector3.right;
			float forwardSpeed = Vector3.Dot(heading, currentPlayer.Actor.Velocity);
			// This only tops up: a forward speed of 4 with minSpeed 10 adds 6 on the x axis, and a
			// player already faster gets nothing.
			if (forwardSpeed < minSpeed)
			{
				extraVelocity.x = minSpeed - forwardSpeed;
			}
		}
		// The reference asset is loaded to get its prefab and is unloaded once Mount returns.
		PlayerReference playerReference = AssetManager.LoadAsset<PlayerReference>("Players/" + playerReferenceName, true);
		m_player = currentPlayer.Mount(playerReference.playerPrefab, currentPlayer.transform.position, mountRotation, startIgnited, extraVelocity, null, true);
		AssetManager.UnloadAsset(playerReference);
	}
}
