using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something the player goes past (a snowman, a mount, a penguin). Passing its x within height
/// raises Passed; a mount passed without mounting is a bypass, and passing a BurnOnBypass while
/// burning sets it alight.
/// </summary>
public class InteractionTrigger : MonoBehaviour
{
	public static List<InteractionTrigger> Active = new List<InteractionTrigger>();
	public static System.Action<InteractionTrigger, Player> Passed;

	public string category = string.Empty;
	public float height = 6.0f;

	/// <summary>
	/// Called by a player with its x before and after its move this frame.
	/// </summary>
	public void TestPass(Player player, float previousX, float currentX)
	{
		float x = transform.position.x;

		if (previousX >= x || currentX < x)
			return;

		if (Mathf.Abs(player.transform.position.y - transform.position.y) > height)
			return;

		if (Passed != null)
			Passed(this, player);

		if (GetComponent<PlayerSkierMountTrigger>())
			player.OnBypassedMount(this);

		BurnOnBypass burnOnBypass = GetComponent<BurnOnBypass>();

		if (burnOnBypass && player.IgnitionLevel != FlamePowerup.Level.None)
			burnOnBypass.Burn(player, this);
	}

	void OnEnable()
	{
		Active.Add(this);
	}

	void OnDisable()
	{
		Active.Remove(this);
	}
}
