using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zone that starts a timed effect (such as low gravity) of its category; fires once per entry.
/// </summary>
public class MultiEffectTrigger : MonoBehaviour
{
	public static List<MultiEffectTrigger> Active = new List<MultiEffectTrigger>();
	public static System.Action<Player, MultiEffectTrigger> PlayerTriggeredMultiEffect;

	public string category = string.Empty;
	public float radius = 2.0f;

	List<Player> m_inside = new List<Player>();

	public void TestPlayer(Player player)
	{
		bool inside = (player.transform.position - transform.position).sqrMagnitude <= radius * radius;

		if (inside && !m_inside.Contains(player))
		{
			m_inside.Add(player);

			if (PlayerTriggeredMultiEffect != null)
				PlayerTriggeredMultiEffect(player, this);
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
