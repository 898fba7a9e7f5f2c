/*
 * Scores a player who has just gained followers and matches a leader category. The LeaderFollowed
 * handler only records the player, and LateUpdate scores it once after the frame's updates. Only
 * the last player reported in a frame is checked. Disabling the component drops any pending
 * player.
 */
using UnityEngine;

public class Stunt_Follow : Stunt
{
	public LeaderDescriptor[] leaderDescriptors;

	[System.Serializable]
	public class MakeupDescriptor
	{
		public string variant = "rudolf";
		public string description = "Rudolf!";
		public int score = 2000;
	}

	[System.Serializable]
	public class FollowDescriptor
	{
		public string description = "Dasher!";
		public int score = 500;
	}

	[System.Serializable]
	public class LeaderDescriptor
	{
		public string category = "reindeer";
		public MakeupDescriptor[] makeupDescriptors;
		public FollowDescriptor[] followDescriptors;
	}

	Player m_newLeader = null;

	void OnLeaderFollowed(Player player)
	{
		m_newLeader = player;
	}

	void CheckLeader(Player player)
	{
		for (int i=0; i<this.leaderDescriptors.Length; ++i)
		{
			if (player.Category == this.leaderDescriptors[i].category && player.Followers.Count > 0)
			{
				LeaderDescriptor desc = this.leaderDescriptors[i];

				// A makeup variant that matches the model's current variant awards its own score
				// and replaces the follower score.
				if (desc.makeupDescriptors.Length > 0)
				{
					ModelMakeup makeup = player.model.Mesh.gameObject.GetComponent<ModelMakeup>();
					if (makeup)
					{
						for (int j=0; j<desc.makeupDescriptors.Length; ++j)
						{
							MakeupDescriptor makeupDesc = desc.makeupDescriptors[j];
							if (makeupDesc.variant == makeup.CurrentVariantName)
							{
								this.Manager.AddScore(makeupDesc.score, makeupDesc.description);
								return;
							}
						}
					}
				}

				int numFollowers = player.Followers.Count;
				// The follower count picks the descriptor: 3 followers read index 2, and more
				// followers than descriptors award nothing.
				if (numFollowers <= desc.followDescriptors.Length)
				{
					FollowDescriptor followDesc = desc.followDescriptors[numFollowers-1];
					this.Manager.AddScore(followDesc.score, followDesc.description);
				}
				return;
			}
		}
	}

	protected override void OnEnable()
	{
		Player.LeaderFollowed += this.OnLeaderFollowed;
	}

	protected override void OnDisable()
	{
		m_newLeader = null;
		Player.LeaderFollowed -= this.OnLeaderFollowed;
	}

	void LateUpdate()
	{
		// Unity's truth test also skips a player destroyed since it was recorded.
		if (m_newLeader)
		{
			CheckLeader(m_newLeader);
			m_newLeader = null;
		}
	}
}
