/*
 * Counts burns by players in the listed categories, or by any player when the list is empty. In
 * chain mode, landing starts a timer, and staying on the ground too long resets the count. Each
 * burn clears that timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_Burn : Challenge_Count
{
	[System.Serializable]
	public class BurnRequirements
	{
		public bool chain = false;
		public List<string> playerCategories = new List<string>();
		public float breakChainOnGroundTime = 0.5f;
	}
	
	public BurnRequirements burnRequirements;
	
	bool m_hasRecentlyLanded = false;
	float m_landedTime = 0.0f;

	void OnLanded(Player player)
	{
		m_hasRecentlyLanded = true;
		m_landedTime = Time.time;
	}

	protected void OnBurned(Player player)
	{
		if (burnRequirements.playerCategories.Count > 0 && !burnRequirements.playerCategories.Contains(player.Category))
		{
			return;
		}
		
		m_hasRecentlyLanded = false;
		m_landedTime = 0.0f;
		
		IncrementCount(1);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		m_hasRecentlyLanded = false;
		m_landedTime = 0.0f;
		Player.Burned += OnBurned;
		Player.Landed += OnLanded;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		Player.Burned -= OnBurned;
		Player.Landed -= OnLanded;
	}

	protected void FixedUpdate()
	{
		// This runs only while the challenge is incomplete. For example, landing at 10 s with the
		// default 0.5 s resets the count from 10.5 s unless a burn comes first.
		if (!IsComplete && m_hasRecentlyLanded && burnRequirements.chain && Time.time >= m_landedTime + burnRequirements.breakChainOnGroundTime)
		{
			ResetCount();
		}
	}
}
