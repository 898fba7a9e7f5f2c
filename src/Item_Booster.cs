/*
 * Boosters are consumable items, and using one spawns a copy of the item's game object. That copy
 * registers itself as Instance and is destroyed when a mission stops. It is also destroyed in
 * LateUpdate once CurrentProgress reads zero, and subclasses override CurrentProgress to keep the
 * copy alive while their effect runs.
 */
using System;
using UnityEngine;

public class Item_Booster : Item
{
	public static Item_Booster Instance;

	[Header("Booster")]
	public string buttonTextureName;

	public static Action<Item_Booster> Used;

	public int maxCount = 5;

	public override bool Unlocked
	{
		get
		{
			return true;
		}
	}

	public int CurrentCount
	{
		get
		{
			return SaveGameManager.GetItem(base.name).Count;
		}
	}

	public virtual float CurrentProgress
	{
		get
		{
			return 0f;
		}
	}

	public virtual bool CanUse
	{
		get
		{
			return CurrentCount > 0;
		}
	}

	private void OnMissionStopped()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected virtual void Awake()
	{
		Instance = this;
		Mission.Stopped += OnMissionStopped;
	}

	protected virtual void OnDestroy()
	{
		Mission.Stopped -= OnMissionStopped;
	}

	public void Use()
	{
		if (CanUse)
		{
			// The spawned copy, not this object, carries the effect, and the saved count drops by
			// one only after the copy is spawned.
			UnityEngine.Object.Instantiate(base.gameObject);
			SaveGameManager.ConsumeItem(base.name, 1);
			if (Used != null)
			{
				Used(this);
				if (Player.Instance && Player.Instance is Player_Dead)
				{
					Player.Instance.GetComponent<CircleCollider2D>().radius = 0f;
				}
			}
		}
	}

	protected virtual void LateUpdate()
	{
		if (CurrentProgress == 0f)
		{
			// With the base progress of 0, a plain booster copy lives only until its first
			// LateUpdate.
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void FreeUse()
	{
		UnityEngine.Object.Instantiate(base.gameObject);
		if (Used != null)
		{
			Used(this);
			Player.Instance.GetComponent<CircleCollider2D>().radius = 0f;
		}
	}
}
