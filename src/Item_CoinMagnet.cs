/*
 * A timed booster that can be used only before the run has covered any distance. Each spawned copy
 * takes a magnet backpack from the pool at the player's position and counts its timer down from
 * duration to zero. At zero the base class destroys the copy, and OnDestroy returns the backpack
 * to the pool.
 */
using UnityEngine;

public class Item_CoinMagnet : Item_Booster
{
	public MagnetBackpack magnetBackpackPrefab;

	[Header("Coin Magnet")]
	public float duration = 30f;

	private float m_timer;

	private MagnetBackpack m_magnetBackpackInstance;

	public override bool CanUse
	{
		get
		{
			return base.CanUse && !(Mission.Instance.CurrentDistance > 0);
		}
	}

	public override float CurrentProgress
	{
		get
		{
			// Falls from 1 to 0; with a duration of 30, fifteen seconds in gives 0.5.
			return m_timer / duration;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_timer = duration;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Vector3 position = ((!Player.Instance) ? Vector3.zero : Player.Instance.transform.position);
		m_magnetBackpackInstance = Pool.Spawn(magnetBackpackPrefab, position, Quaternion.identity);
	}

	protected void Update()
	{
		m_timer = Mathf.Max(0f, m_timer - Time.deltaTime);
	}

	protected override void OnDestroy()
	{
		if (m_magnetBackpackInstance)
		{
			Pool.Despawn(m_magnetBackpackInstance);
			m_magnetBackpackInstance = null;
		}
		base.OnDestroy();
	}
}
