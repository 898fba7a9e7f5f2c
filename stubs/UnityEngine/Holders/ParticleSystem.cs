// Stand-in for the Unity engine: ParticleSystem, its modules and particles. Nothing is emitted by itself;
// it holds its settings, its play state and the particles scripts set, and Simulate moves those particles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1,
		Custom = 2
	}

	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
			public float startLifetime { get; set; }
			public float startSize { get; set; }
			public Color32 startColor { get; set; }
			public float rotation { get; set; }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_system;
			internal EmissionModule(ParticleSystem system) { m_system = system; }
			public bool enabled { get { return m_system.m_emissionEnabled; } set { m_system.m_emissionEnabled = value; } }
		}

		public struct LimitVelocityOverLifetimeModule
		{
			readonly ParticleSystem m_system;
			internal LimitVelocityOverLifetimeModule(ParticleSystem system) { m_system = system; }
			public bool enabled { get { return m_system.m_limitVelocityEnabled; } set { m_system.m_limitVelocityEnabled = value; } }
		}

		public struct MainModule
		{
			readonly ParticleSystem m_system;
			internal MainModule(ParticleSystem system) { m_system = system; }
			public ParticleSystemSimulationSpace simulationSpace { get { return m_system.simulationSpace; } set { m_system.simulationSpace = value; } }
			public int maxParticles { get { return m_system.maxParticles; } set { m_system.maxParticles = value; } }
			public float duration { get { return m_system.duration; } }
			public bool loop { get { return m_system.loop; } set { m_system.loop = value; } }
			public bool playOnAwake { get { return m_system.playOnAwake; } set { m_system.playOnAwake = value; } }
		}

		internal bool m_emissionEnabled = true;
		internal bool m_limitVelocityEnabled;
		bool m_playing;
		bool m_paused;
		float m_time;
		List<Particle> m_particles = new List<Particle>();

		public ParticleSystemSimulationSpace simulationSpace { get; set; } = ParticleSystemSimulationSpace.Local;
		public int maxParticles { get; set; } = 1000;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;

		public EmissionModule emission { get { return new EmissionModule(this); } }
		public LimitVelocityOverLifetimeModule limitVelocityOverLifetime { get { return new LimitVelocityOverLifetimeModule(this); } }
		public MainModule main { get { return new MainModule(this); } }

		public bool enableEmission { get { return m_emissionEnabled; } set { m_emissionEnabled = value; } }

		public bool isPlaying { get { return m_playing && !m_paused; } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing && !m_paused; } }
		public bool isEmitting { get { return isPlaying && m_emissionEnabled; } }
		public float time { get { return m_time; } set { m_time = value; } }
		public int particleCount { get { return m_particles.Count; } }

		// This system and, when asked, the systems on the objects below it.
		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null)
				return new ParticleSystem[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.m_playing) system.m_time = 0f;
				system.m_playing = true;
				system.m_paused = false;
			}
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.m_playing = false;
				system.m_paused = false;
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
					system.m_particles.Clear();
			}
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.m_paused = true;
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.m_particles.Clear();
		}

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.m_playing || system.m_particles.Count > 0) return true;
			}
			return false;
		}

		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }

		// Advances the particles by t seconds (moving them by their velocity, dropping expired ones) and leaves the system paused.
		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (restart)
				{
					system.m_time = 0f;
					system.m_particles.Clear();
				}
				system.m_time += t;
				for (int i = system.m_particles.Count - 1; i >= 0; i--)
				{
					Particle p = system.m_particles[i];
					p.position += p.velocity * t;
					p.remainingLifetime -= t;
					if (p.remainingLifetime <= 0f) system.m_particles.RemoveAt(i);
					else system.m_particles[i] = p;
				}
				system.m_playing = true;
				system.m_paused = true;
			}
		}

		public void Emit(int count)
		{
			Vector3 origin = simulationSpace == ParticleSystemSimulationSpace.World && transform != null ? transform.position : Vector3.zero;
			for (int i = 0; i < count && m_particles.Count < maxParticles; i++)
			{
				Particle p = new Particle();
				p.position = origin;
				p.startLifetime = duration;
				p.remainingLifetime = duration;
				p.startSize = 1f;
				p.startColor = new Color32(255, 255, 255, 255);
				m_particles.Add(p);
			}
		}

		public int GetParticles(Particle[] particles)
		{
			if (particles == null) throw new ArgumentNullException("particles");
			int count = Math.Min(particles.Length, m_particles.Count);
			for (int i = 0; i < count; i++) particles[i] = m_particles[i];
			return count;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			m_particles.Clear();
			int count = Math.Min(Math.Min(size, particles.Length), maxParticles);
			for (int i = 0; i < count; i++) m_particles.Add(particles[i]);
		}
	}

	// The engine's older particle emitter.
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public bool useWorldSpace { get; set; } = true;
		public float simulatedTime { get; private set; }

		public void Simulate(float deltaTime) { simulatedTime += deltaTime; }
		public void ClearParticles() { simulatedTime = 0f; }
		public void Emit() { }
		public void Emit(int count) { }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter
	{
		public Vector3 ellipsoid { get; set; } = Vector3.one;
		public float minEmitterRange { get; set; }
	}
}
