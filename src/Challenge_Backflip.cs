/*
 * Counts landed backflips that meet a set of optional requirements. Takeoff resets the per-jump
 * trick count and records the surface the player jumped from. Each successful trick that matches
 * the player category and direction mask raises that count. The backflip stunt's landing event
 * then runs every filter and adds one or more to the count. All three handlers are attached only
 * while the challenge is enabled.
 */
using UnityEngine;

public class Challenge_Backflip : Challenge_Count
{
	[System.Serializable]
	public class BackflipRequirements
	{
		public string playerCategory;
		public bool insideCave;
		public int consecutiveTrickCount;
		public FlamePowerup.Level ignitionLevel;

		public Player.TrickDirectionMask trickDirectionMask = Player.TrickDirectionMask.Any;
		public int consecutiveCount = 1;
		public PhysicsMaterial2D physicsMaterial;
		public string jumpSurfaceCategory;
		public string landSurfaceCategory;
		/// <summary>
		/// A negative value disables the distance limit.
		/// </summary>
		public float maxDistance = -1;
	}

	public BackflipRequirements backflipRequirements;
	public bool countMultipleBackflipsPerLand = true;
	
	int m_consecutiveTrickCount;
	string m_previousColliderCategory;
	
	public override string Description
	{
		get
		{
			// When more than one trick is required, the count is passed as a format argument to
			// the translated text.
			if (backflipRequirements.consecutiveTrickCount > 1)
			{
				return GUIUtils.GetTermTranslation(description, new object[] { backflipRequirements.consecutiveTrickCount });
			}
			
			return base.Description;
		}
	}
	
	void OnPlayerTakeoff(Player player)
	{
		m_consecutiveTrickCount = 0;

		if (player.Actor.LastGroundContactCollisionHandler)
		{
			m_previousColliderCategory = player.Actor.LastGroundContactCollisionHandler.category;
		}
		else
		{
			m_previousColliderCategory = null;
		}
	}

	void OnPlayerTrickFinished(Player player, Player.Trick trick, bool success)
	{
		// The direction mask holds one bit per direction, so direction 2 is tested against bit
		// value 4.
		if (success && (string.IsNullOrEmpty(backflipRequirements.playerCategory) || backflipRequirements.playerCategory == player.Category)
		    && ((int)backflipRequirements.trickDirectionMask & (1 << (int)trick.direction)) != 0)
		{
			m_consecutiveTrickCount++;
		}
	}
	
	void OnBackflipLanded(int consecutiveCount, string mountCategory)
	{
		if (consecutiveCount < backflipRequirements.consecutiveCount)
		{
			return;
		}

		if (!string.IsNullOrEmpty(backflipRequirements.playerCategory) && backflipRequirements.playerCategory != mountCategory)
		{
			return;
		}

		if (backflipRequirements.insideCave && !Singleton<PhysicsManager>.Instance.IsPointInCave(Player.Instance.transform.position))
		{
			return;
		}
		
		// Tricks are counted only since the last takeoff, and the ignition levels are compared as
		// integer enum values.
		if (m_consecutiveTrickCount < backflipRequirements.consecutiveTrickCount || (int)Player.Instance.IgnitionLevel < (int)backflipRequirements.ignitionLevel)
		{
			return;
		}
		
		// When a material is required, the last ground collider must exist and share that
		// material.
		if (backflipRequirements.physicsMaterial != null
			&& !(Player.Instance.Actor.LastGroundContactCollider
			&& (backflipRequirements.physicsMaterial == Player.Instance.Actor.LastGroundContactCollider.sharedMaterial)))
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(backflipRequirements.jumpSurfaceCategory) && backflipRequirements.jumpSurfaceCategory != m_previousColliderCategory)
		{
			return;
		}
		
		if (!string.IsNullOrEmpty(backflipRequirements.landSurfaceCategory) && !(Player.Instance.Actor.LastGroundContactCollisionHandler && backflipRequirements.landSurfaceCategory == Player.Instance.Actor.LastGroundContactCollisionHandler.category))
		{
			return;
		}

		if (backflipRequirements.maxDistance >= 0 && Mission.Instance.CurrentDistance >= backflipRequirements.maxDistance)
        {
			return;
		}
		
		var count = 1;
		
		// One landing can count several times: consecutiveCount is divided by the required trick
		// count in whole numbers, so 5 with 2 required gives 2. With no trick requirement, the
		// full consecutive count is used.
		if (countMultipleBackflipsPerLand)
		{
			count = (backflipRequirements.consecutiveTrickCount > 0)
				? consecutiveCount / backflipRequirements.consecutiveTrickCount
					: consecutiveCount;
		}

		IncrementCount(count);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Player.LeftGround += OnPlayerTakeoff;
		Player.TrickFinished += OnPlayerTrickFinished;
		Stunt_Backflip.OnBackflipLanded += OnBackflipLanded;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		Player.LeftGround -= OnPlayerTakeoff;
		Player.TrickFinished -= OnPlayerTrickFinished;
		Stunt_Backflip.OnBackflipLanded -= OnBackflipLanded;
	}
}
