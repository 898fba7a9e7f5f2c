using UnityEngine;

/// <summary>
/// Placed beside an InteractionTrigger: a burning player going past sets it alight.
/// </summary>
public class BurnOnBypass : MonoBehaviour
{
	public static System.Action<Player, InteractionTrigger, string> BurnedOnBypass;

	public string burnCategory = string.Empty;
	public GameObject burnEffect;

	bool m_isBurnt;

	public void Burn(Player player, InteractionTrigger interaction)
	{
		if (m_isBurnt)
			return;

		m_isBurnt = true;

		if (burnEffect)
			Pool.Spawn(burnEffect, transform.position, transform.rotation);

		if (BurnedOnBypass != null)
			BurnedOnBypass(player, interaction, burnCategory);
	}

	void OnEnable()
	{
		m_isBurnt = false;
	}
}
