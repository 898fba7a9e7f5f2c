using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character the player controls (or a mount, a snowball...). Movement is done by its Actor; the
/// player adds input (jump on the ground, hold to flip in the air), tests the world objects it
/// touches and raises the game's player events.
/// </summary>
[RequireComponent(typeof(Actor))]
public class Player : MonoBehaviour
{
	public class HitHazardInfo
	{
		public bool wasDamageDone;
	}

	public enum TrickDirection
	{
		Backward = 0,
		Forward = 1
	}

	[Flags]
	public enum TrickDirectionMask
	{
		None = 0,
		Backward = 1 << (int)TrickDirection.Backward,
		Forward = 1 << (int)TrickDirection.Forward,
		Any = Backward | Forward
	}

	public class Trick
	{
		public TrickDirection direction;
	}

	public static Player Instance;

	public static System.Action<Player> LeftGround;
	public static System.Action<Player> Landed;
	public static System.Action<Player, Player.Trick, bool> TrickFinished;
	public static System.Action<Player> Burned;
	public static System.Action<Player, Hazard, Player.HitHazardInfo> HitHazard;
	public static System.Action<Player, InteractionTrigger> BypassedMount;
	public static System.Action<Player> LeaderFollowed;
	public static System.Action<Player, Player, Actor, bool> Mounted;

	public string category = "skier";
	public string subCategory = string.Empty;
	public string modelIconName = string.Empty;
	public ModelRenderer model;

	public float jumpSpeed = 18.0f;
	public float flipSpeed = 540.0f;

	/// <summary>
	/// A mount only lasts this many seconds (0 = no limit); then the rider dismounts.
	/// </summary>
	public float timeToLive = 0.0f;

	/// <summary>
	/// Points for each whole flip landed.
	/// </summary>
	public int flipScore = 250;

	/// <summary>
	/// Landing further than this from upright fails the trick.
	/// </summary>
	public float maxLandingAngle = 60.0f;

	Actor m_actor;
	List<Attachment> m_attachments = new List<Attachment>();
	List<Player> m_followers = new List<Player>();
	List<Hazard> m_touchingHazards = new List<Hazard>();
	Player m_riderPrefab;
	bool m_isMount;
	float m_timeToLiveLeft;
	bool m_isPressed;
	float m_airRotation;
	float m_previousX;

	public Actor Actor
	{
		get
		{
			if (!m_actor)
				m_actor = GetComponent<Actor>();

			return m_actor;
		}
	}

	public string Category
	{
		get { return category; }
	}

	public string SubCategory
	{
		get { return subCategory; }
	}

	public string ModelIconName
	{
		get { return modelIconName; }
	}

	public List<Player> Followers
	{
		get { return m_followers; }
	}

	public FlamePowerup FlamePowerup
	{
		get { return GetComponent<FlamePowerup>(); }
	}

	public FlamePowerup.Level IgnitionLevel
	{
		get
		{
			FlamePowerup flamePowerup = FlamePowerup;
			return flamePowerup ? flamePowerup.IgnitionLevel : FlamePowerup.Level.None;
		}
	}

	public bool HasTimeToLive
	{
		get { return timeToLive > 0.0f; }
	}

	public float TimeToLiveRatio
	{
		get { return HasTimeToLive ? Mathf.Clamp01(m_timeToLiveLeft / timeToLive) : 0.0f; }
	}

	public virtual bool CanDieByAvalanche()
	{
		return true;
	}

	/// <summary>
	/// Extra rule for breakables: a burning player smashes through anything.
	/// </summary>
	public virtual bool ShouldBreak(CollisionHandler collisionHandler, Actor.ContactInfo contactInfo)
	{
		return IgnitionLevel != FlamePowerup.Level.None;
	}

	public void Ignite(FlamePowerup.Level level)
	{
		FlamePowerup flamePowerup = FlamePowerup;

		if (!flamePowerup)
			flamePowerup = gameObject.AddComponent<FlamePowerup>();

		flamePowerup.Ignite(level);
		Actor.IsBurning = true;
	}

	public bool HasAttachment(string attachmentCategory)
	{
		return m_attachments.Exists(a => a && a.category == attachmentCategory);
	}

	/// <summary>
	/// Attaches a copy of the attachment unless one of its category is already carried.
	/// </summary>
	public bool TryAttach(Attachment attachment)
	{
		if (!attachment || HasAttachment(attachment.category))
			return false;

		Attachment instance = Instantiate(attachment, transform.position, transform.rotation);
		instance.transform.parent = transform;
		m_attachments.Add(instance);
		return true;
	}

	/// <summary>
	/// Hitting a hazard: a burning player burns through it, otherwise it costs speed and the combo.
	/// </summary>
	public virtual void Hit(Hazard hazard)
	{
		HitHazardInfo info = new HitHazardInfo();

		if (IgnitionLevel != FlamePowerup.Level.None)
		{
			info.wasDamageDone = false;

			if (Burned != null)
				Burned(this);
		}
		else
		{
			info.wasDamageDone = true;
			Actor.Velocity *= hazard.speedMultiplier;

			if (StuntManager.Instance)
				StuntManager.Instance.BreakCombo();
		}

		if (HitHazard != null)
			HitHazard(this, hazard, info);
	}

	/// <summary>
	/// Becomes the given mount: this player is replaced by a new one of mountPrefab and Mounted is
	/// raised. The rider is remembered so Dismount can bring it back.
	/// </summary>
	public Player Mount(Player mountPrefab, Vector3 position, Quaternion rotation, bool startIgnited, Vector3 extraVelocity, Actor sourceActor, bool wasDamageDone)
	{
		Vector2 velocity = Actor.Velocity + (Vector2)extraVelocity;
		FlamePowerup.Level level = startIgnited ? FlamePowerup.Level.Red : IgnitionLevel;
		Player riderPrefab = m_isMount ? m_riderPrefab : PlayerManager.GetPrefab(this);

		// A revived body rides on as the mission's player: the ride must not end as the body again.
		if (riderPrefab is Player_Dead)
			riderPrefab = Mission.Instance ? Mission.Instance.GetDefaultPlayerPrefab() : null;

		Player newPlayer = PlayerManager.ReplacePlayer(this, mountPrefab, position, rotation, velocity, level);
		newPlayer.m_riderPrefab = riderPrefab;
		newPlayer.m_isMount = true;
		newPlayer.m_timeToLiveLeft = newPlayer.timeToLive;

		if (Mounted != null)
			Mounted(this, newPlayer, sourceActor, wasDamageDone);

		return newPlayer;
	}

	/// <summary>
	/// Leaves a mount and becomes the rider again; nothing happens when this player is no mount.
	/// </summary>
	public Player Dismount(bool jump, bool keepIgnition, bool wasDamageDone)
	{
		if (!m_isMount)
			return this;

		FlamePowerup.Level level = keepIgnition ? IgnitionLevel : FlamePowerup.Level.None;
		Player rider = PlayerManager.ReplacePlayer(this, m_riderPrefab, transform.position, Quaternion.identity, Actor.Velocity, level);

		if (jump)
			rider.Jump();

		if (Mounted != null)
			Mounted(this, rider, Actor, wasDamageDone);

		return rider;
	}

	public void OnBypassedMount(InteractionTrigger interaction)
	{
		if (BypassedMount != null)
			BypassedMount(this, interaction);
	}

	/// <summary>
	/// Touch input: a press on the ground jumps; holding in the air flips backwards.
	/// </summary>
	public void SetPressed(bool isPressed)
	{
		m_isPressed = isPressed;

		if (isPressed && Actor.OnGround)
			Jump();
	}

	public void Jump()
	{
		Actor.Jump(jumpSpeed);
	}

	void OnActorLeftGround(Actor actor)
	{
		m_airRotation = 0.0f;

		if (LeftGround != null)
			LeftGround(this);
	}

	void OnActorLanded(Actor actor, Actor.ContactInfo contactInfo)
	{
		// Whole turns round to the nearest flip; landing too far from upright fails the trick.
		int flips = Mathf.RoundToInt(m_airRotation / 360.0f);
		bool success = Mathf.Abs(Mathf.DeltaAngle(0.0f, m_airRotation)) <= maxLandingAngle;

		transform.rotation = Quaternion.identity;

		for (int i = 0; i < flips; i++)
		{
			if (TrickFinished != null)
				TrickFinished(this, new Trick { direction = TrickDirection.Backward }, success);
		}

		if (flips > 0)
		{
			if (success)
			{
				if (StuntManager.Instance)
					StuntManager.Instance.AddScore(flipScore * flips, flips > 1 ? "BACKFLIP_X" + flips : "BACKFLIP");

				Stunt_Backflip.RaiseBackflipLanded(flips, Category);
			}
			else if (StuntManager.Instance)
			{
				StuntManager.Instance.BreakCombo();
			}
		}

		m_airRotation = 0.0f;

		if (Landed != null)
			Landed(this);
	}

	void UpdateFlip(float deltaTime)
	{
		if (Actor.OnGround || !m_isPressed)
			return;

		m_airRotation += flipSpeed * deltaTime;
		transform.rotation = Quaternion.AngleAxis(m_airRotation, Vector3.forward);
	}

	/// <summary>
	/// Tests the world objects this player touches or passes this frame.
	/// </summary>
	void UpdateContacts()
	{
		Vector3 position = transform.position;
		float currentX = position.x;

		foreach (Collectable collectable in Collectable.Active.ToArray())
		{
			if (collectable && collectable.Overlaps(position))
				collectable.Collect(this);
		}

		// A hazard hits once per contact, not every frame the player overlaps it.
		m_touchingHazards.RemoveAll(h => !h || !h.isActiveAndEnabled || !h.Overlaps(position));

		foreach (Hazard hazard in Hazard.Active.ToArray())
		{
			if (hazard && !m_touchingHazards.Contains(hazard) && hazard.Overlaps(position))
			{
				m_touchingHazards.Add(hazard);
				Hit(hazard);
			}
		}

		foreach (EffectTrigger effectTrigger in EffectTrigger.Active.ToArray())
		{
			if (effectTrigger)
				effectTrigger.TestPlayer(this);
		}

		foreach (MultiEffectTrigger multiEffectTrigger in MultiEffectTrigger.Active.ToArray())
		{
			if (multiEffectTrigger)
				multiEffectTrigger.TestPlayer(this);
		}

		if (!Actor.OnGround)
		{
			foreach (PlayerSkierMountTrigger mountTrigger in PlayerSkierMountTrigger.Active.ToArray())
			{
				if (mountTrigger && mountTrigger.mountPrefab && mountTrigger.Overlaps(position))
				{
					mountTrigger.gameObject.SetActive(false);
					Mount(mountTrigger.mountPrefab, position, transform.rotation, false, Vector3.zero, mountTrigger.GetComponent<Actor>(), false);
					return;
				}
			}
		}

		foreach (InteractionTrigger interactionTrigger in InteractionTrigger.Active.ToArray())
		{
			if (interactionTrigger)
				interactionTrigger.TestPass(this, m_previousX, currentX);
		}

		m_previousX = currentX;
	}

	protected virtual void Awake()
	{
		Actor.LeftGroundCallback += OnActorLeftGround;
		Actor.LandedCallback += OnActorLanded;
		m_timeToLiveLeft = timeToLive;
		m_previousX = transform.position.x;
	}

	protected virtual void OnDestroy()
	{
		if (m_actor)
		{
			m_actor.LeftGroundCallback -= OnActorLeftGround;
			m_actor.LandedCallback -= OnActorLanded;
		}

		if (Instance == this)
			Instance = null;
	}

	void OnLocationOriginChanged(Vector3 offset)
	{
		transform.position += offset;
		m_previousX += offset.x;
	}

	protected virtual void OnEnable()
	{
		Location.OriginChanged += OnLocationOriginChanged;
	}

	protected virtual void OnDisable()
	{
		Location.OriginChanged -= OnLocationOriginChanged;
	}

	protected virtual void Update()
	{
		float deltaTime = Time.deltaTime;

		if (deltaTime <= 0.0f)
			return;

		UpdateFlip(deltaTime);

		if (HasTimeToLive && this == Instance)
		{
			m_timeToLiveLeft -= deltaTime;

			if (m_timeToLiveLeft <= 0.0f)
			{
				Dismount(true, false, false);
				return;
			}
		}

		if (this == Instance)
			UpdateContacts();
	}
}
