/*
 * Runs a timed low-gravity effect, started when the player triggers a multi-effect whose category
 * matches multiEffectTriggerCategory. Activate registers ModifyGravity on the location's gravity,
 * plays a sound, ducks and low-passes the music, and enables the effects node and particles. While
 * active, Update keeps the effects node on the camera, eases camera shake and disorientation from
 * full to zero over duration, and pulls particles downward near the end. Deactivate undoes all of
 * this once duration has passed or the component is disabled. A retrigger while active only
 * restarts the timer.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class LowGravity : Singleton<LowGravity>
{
    [Header("Audio")]
    public Sound soundOnEnable;
    public Sound soundBeforeDisable;

    [Header("Effects")]
    public Transform effectsNode;

    [Header("Camera shake")]
    public FXCameraShake cameraShake;
    
    [Header("Particles")]
    public ParticleSystem particleSystem;

    [Header("Disorientation")]
    public DisorientAcceleration disorientAccel;

    public static Action Activated;
    public static Action Deactivated;

    public string multiEffectTriggerCategory = "gravitron";
    /// <summary>
    /// In seconds from activation. soundBeforeDisableTime and particleGravityBeforeDisableTime act
    /// only while they are below this.
    /// </summary>
    public float duration = 12.0f;
    /// <summary>
    /// Lower bound on the location's gravity while active. ModifyGravity keeps the larger value, so
    /// a setting of -50 becomes -20.
    /// </summary>
    public float gravity = -20.0f;
    public float soundBeforeDisableTime = 11;
    public GoEaseType cameraShakeEaseFunc = GoEaseType.QuartIn;
    public float particleGravityBeforeDisable = -30.0f;
    public float particleGravityBeforeDisableTime = 10.0f;
    public GoEaseType disorientAccelEaseFunc = GoEaseType.QuartIn;
    
    /// <summary>
    /// Captured once in Awake, so the shake can be scaled down from its authored strength and not
    /// from an already-reduced one.
    /// </summary>
    private float m_originalCameraShakeMagnitude;
    private bool m_isActive;
    /// <summary>
    /// Reset on every trigger, including retriggers while active, which restarts the countdown.
    /// </summary>
    private float m_activateTime;
    private bool m_hasPlayedDisableSound;

    /// <summary>
    /// Reusable particle buffer, grown in Activate to maxParticles and never shrunk.
    /// </summary>
    private ParticleSystem.Particle[] m_particles;

    private float m_debugLastRotationSpeedPercent;
    private float m_debugLastCameraShakePercent;
    private float m_debugLastDisorientAccelPercent;

    public bool IsActive
    {
        get { return m_isActive; }
    }

    /// <summary>
    /// Example: duration 12, activated at time 100, now 105 gives 7. It goes negative after expiry
    /// and means nothing while inactive.
    /// </summary>
    public float TimeRemaining
    {
        get { return duration - (Time.time - m_activateTime); }
    }

    /// <summary>
    /// Activate and Deactivate use this same key, so the duck and low-pass they set and clear are
    /// the same entries.
    /// </summary>
    protected string AudioDuckGroupName
    {
        get { return gameObject.name; }
    }

    protected override void Awake()
    {
        base.Awake();

        // Zero when there is no shake component.
        m_originalCameraShakeMagnitude = cameraShake ? cameraShake.magnitude : 0;
    }

    private void OnEnable()
    {
        MultiEffectTrigger.PlayerTriggeredMultiEffect += OnPlayerTriggerMultiEffect;
        Location.PreOriginChanged += PreOriginChanged;
        Location.PostOriginChanged += PostOriginChanged;

        // The effects stay hidden until Activate.
        effectsNode.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        MultiEffectTrigger.PlayerTriggeredMultiEffect -= OnPlayerTriggerMultiEffect;
        Location.PreOriginChanged -= PreOriginChanged;
        Location.PostOriginChanged -= PostOriginChanged;

        // Deactivate does nothing unless active, so disabling an idle object changes nothing.
        Deactivate();
    }
    

    private void Update()
    {
        if (!m_isActive)
            return;

        float time = Time.time;
        float age = time - m_activateTime;

        // update effect node position
        Camera mainCamera = MainCamera.Instance.GetComponent<Camera>();

        // Keeps the node's own z and copies only the camera's x and y.
        Vector3 effectsNodePosition = effectsNode.position;
        effectsNodePosition.x = mainCamera.transform.position.x;
        effectsNodePosition.y = mainCamera.transform.position.y;
        effectsNode.position = effectsNodePosition;
        
        // camera shake reduction (for nausea)
        UpdateCameraShake(age);

        // disorientation acceleration
        UpdateDisorientation(age);

        // update particles
        UpdateParticles(age);

        // Plays once per activation; Activate resets the flag.
        if (!m_hasPlayedDisableSound && age >= soundBeforeDisableTime)
        {
            SoundManager.Instance.PlaySound(soundBeforeDisable, SoundGroup.UI);
            m_hasPlayedDisableSound = true;
        }

        if (age > duration)
            Deactivate();
    }

    /// <summary>
    /// Scales the magnitude by one minus the eased progress. Example: duration 12 and age 6 give p
    /// = 0.5; QuartIn gives 0.5⁴ = 0.0625, so the magnitude is 0.9375 of the original.
    /// </summary>
    private void UpdateCameraShake(float age)
    {
        if (cameraShake)
        {
            GoTweenUtils.EaseFunc easeFunction = GoTweenUtils.easeFunctionForType(cameraShakeEaseFunc);

            float p = Mathf.Clamp01(age / duration);
            float lerp = easeFunction(p, 0, 1, 1);
            cameraShake.magnitude = (1 - lerp) * m_originalCameraShakeMagnitude;
            m_debugLastCameraShakePercent = 1 - lerp;
        }
    }

    /// <summary>
    /// The same eased progress drives Strength from 1 at activation to 0 at duration.
    /// </summary>
    private void UpdateDisorientation(float age)
    {
        if (disorientAccel)
        {
            GoTweenUtils.EaseFunc easeFunction = GoTweenUtils.easeFunctionForType(disorientAccelEaseFunc);

            float p = Mathf.Clamp01(age / duration);
            float lerp = easeFunction(p, 0, 1, 1);
            disorientAccel.Strength = (1 - lerp);
            m_debugLastDisorientAccelPercent = 1 - lerp;
        }
    }

    /// <summary>
    /// Past particleGravityBeforeDisableTime, the velocity limit is turned off and every live
    /// particle gains gravity times deltaTime each frame. For example, -30 × 0.016 adds -0.48 to
    /// the downward speed per frame.
    /// </summary>
    private void UpdateParticles(float age)
    {
        if (age > particleGravityBeforeDisableTime)
        {
            ParticleSystem.LimitVelocityOverLifetimeModule limitVelocityOverLifetimeModule = particleSystem.limitVelocityOverLifetime;
            limitVelocityOverLifetimeModule.enabled = false;

            int particleCount = particleSystem.GetParticles(m_particles);
            Vector3 particleVelocityDelta = new Vector3(0, particleGravityBeforeDisable * Time.deltaTime, 0);

            for (int i = 0; i < particleCount; i++)
                m_particles[i].velocity += particleVelocityDelta;

            particleSystem.SetParticles(m_particles, particleCount);
        }
    }

    /// <summary>
    /// The activation time is set before the active check, so a retrigger extends the effect
    /// without replaying its start-up steps.
    /// </summary>
    private void Activate()
    {
        m_activateTime = Time.time;

        if (!m_isActive)
        {
            m_isActive = true;

            // With no location, gravity is left alone while the rest of the effect still runs.
            if (Location.Instance)
                Location.Instance.environmentSettings.gravity.addCallback += ModifyGravity;

            SoundManager.Instance.PlaySound(soundOnEnable, SoundGroup.UI);
            SoundManager.Instance.DuckChannel(DuckGroup.Music, AudioDuckGroupName, 0.8f);
            SoundManager.Instance.SetMusicLowpass(AudioDuckGroupName, true);

            m_hasPlayedDisableSound = false;

            particleSystem.enableEmission = true;
            ParticleSystem.LimitVelocityOverLifetimeModule limitVelocityOverLifetimeModule = particleSystem.limitVelocityOverLifetime;
            limitVelocityOverLifetimeModule.enabled = true;
            particleSystem.simulationSpace = ParticleSystemSimulationSpace.Local;

            // The buffer is grown only when too small, so GetParticles can fill it with every live
            // particle.
            if (m_particles == null || m_particles.Length < particleSystem.maxParticles)
                m_particles = new ParticleSystem.Particle[particleSystem.maxParticles];

            effectsNode.gameObject.SetActive(true);
            
            if (Activated != null)
                Activated();
        }
    }

    /// <summary>
    /// Reverses Activate's changes once; the active flag makes repeated calls do nothing.
    /// </summary>
    private void Deactivate()
    {
        if (m_isActive)
        {
            m_isActive = false;

            effectsNode.gameObject.SetActive(false);
            particleSystem.Clear();
            SoundManager.Instance.DuckChannel(DuckGroup.Music, AudioDuckGroupName, 1);
            SoundManager.Instance.SetMusicLowpass(AudioDuckGroupName, false);

            if (Location.Instance)
                Location.Instance.environmentSettings.gravity.addCallback -= ModifyGravity;

            if (Deactivated != null)
                Deactivated();
        }
    }
    
    private void OnPlayerTriggerMultiEffect(Player player, MultiEffectTrigger multiEffectTrigger)
    {
        if (multiEffectTrigger.category == multiEffectTriggerCategory)
            Activate();
    }

    /// <summary>
    /// Particles simulate in world space for the length of the origin shift and return to local
    /// space in PostOriginChanged.
    /// </summary>
    private void PreOriginChanged()
    {
        particleSystem.simulationSpace = ParticleSystemSimulationSpace.World;
    }

    private void PostOriginChanged()
    {
        particleSystem.simulationSpace = ParticleSystemSimulationSpace.Local;
    }

    /// <summary>
    /// The gravity callback clamps val so it is never below this component's gravity, which weakens
    /// downward pull.
    /// </summary>
    private void ModifyGravity(ref float val)
    {
        val = Mathf.Max(val, gravity);
    }

    /// <summary>
    /// Draws debug bars above the player, each over a black 6-unit bar: activation progress in
    /// yellow, rotation in green, shake in magenta, disorientation in red.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (Player.Instance)
        {
            Vector3 origin = Player.Instance.transform.position;
            Vector3 gizmoOrigin = origin + new Vector3(-1.5f, 3) * 2;
            Vector3 offset = new Vector3(3.0f, 0);

            Gizmos.color = Color.black;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * 2);

            Gizmos.color = Color.yellow;

            float lifetime = Mathf.Clamp01((Time.time - m_activateTime) / duration);
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * lifetime * 2);

            gizmoOrigin += new Vector3(0, -0.3f);
            Gizmos.color = Color.black;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * 2);

            Gizmos.color = Color.green;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * m_debugLastRotationSpeedPercent * 2);

            gizmoOrigin += new Vector3(0, -0.3f);
            Gizmos.color = Color.black;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * 2);

            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * m_debugLastCameraShakePercent * 2);

            gizmoOrigin += new Vector3(0, -0.3f);
            Gizmos.color = Color.black;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * 2);

            Gizmos.color = Color.red;
            Gizmos.DrawLine(gizmoOrigin, gizmoOrigin + offset * m_debugLastDisorientAccelPercent * 2);
        }
    }
}
