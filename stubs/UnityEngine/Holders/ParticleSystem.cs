// Stand-in for the Unity engine: ParticleSystem, its modules and particles. Nothing is emitted by itself;
// it holds its settings and the particles scripts set, and Simulate moves those particles.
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

		internal bool m_emissionEnabled = true;
		internal bool m_limitVelocityEnabled;
		List<Particle> m_particles = new List<Particle>();

		public ParticleSystemSimulationSpace simulationSpace { get; set; } = ParticleSystemSimulationSpace.Local;
		public int maxParticles { get; set; } = 1000;

		public EmissionModule emission { get { return new EmissionModule(this); } }
		public LimitVelocityOverLifetimeModule limitVelocityOverLifetime { get { return new LimitVelocityOverLifetimeModule(this); } }

		public bool enableEmission { get { return m_emissionEnabled; } set { m_emissionEnabled = value; } }

		// This system and, when asked, the systems on the objects below it.
		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren || gameObject == null)
				return new ParticleSystem[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		/// <summary>
		/// The body is empty, so Play starts nothing here, unlike Unity, which starts the system
		/// and its emission.
		/// </summary>
		public void Play(bool withChildren) { }

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
					system.m_particles.Clear();
			}
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
				system.m_particles.Clear();
		}

		public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }

		// Advances the particles by t seconds (moving them by their velocity, dropping expired ones).
		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			// Only moves and expires the particles already set and ignores fixedTimeStep, unlike
			// Unity, whose Simulate also emits new particles.
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (restart)
					system.m_particles.Clear();
				for (int i = system.m_particles.Count - 1; i >= 0; i--)
				{
					Particle p = system.m_particles[i];
					p.position += p.velocity * t;
					p.remainingLifetime -= t;
					if (p.remainingLifetime <= 0f) system.m_particles.RemoveAt(i);
					else system.m_particles[i] = p;
				}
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
		public float simulatedTime { get; private set; }

		public void Simulate(float deltaTime) { simulatedTime += deltaTime; }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter
	{
	}
}
