using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zone that applies an effect to the player passing through it; fires once per entry.
/// </summary>
public class EffectTrigger : MonoBehaviour
{
	public static List<EffectTrigger> Active = new List<EffectTrigger>();
	public static System.Action<Player, EffectTrigger> OnPlayerTriggerEffect;

	public string effectCategory = string.Empty;
	public float radius = 2.0f;

	List<Player> m_inside = new List<Player>();

	/// <summary>
	/// Called by a player each update with its position.
	/// </summary>
	public void TestPlayer(Player player)
	{
		bool inside = (player.transform.position - transform.position).sqrMagnitude <= radius * radius;

		if (inside && !m_inside.Contains(player))
		{
			m_inside.Add(player);

			if (OnPlayerTriggerEffect != null)
				OnPlayerTriggerEffect(player, this);
		}
		else if (!inside)
		{
			m_inside.Remove(player);
		}
	}

	void OnEnable()
	{
		Active.Add(this);
	}

	void OnDisable()
	{
		Active.Remove(this);
		m_inside.Clear();
	}
}
