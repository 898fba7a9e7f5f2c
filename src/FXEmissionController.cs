using UnityEngine;

/// <summary>
/// Controls a spawned effect: it can be removed at once, or stop emitting and be removed once
/// its particles have had time to die out.
/// </summary>
public class FXEmissionController : MonoBehaviour
{
	public float particleLifetime = 1f;

	bool m_isDespawning;
	float m_despawnTimer;

	public void Despawn()
	{
		Destroy(gameObject);
	}

	public void DisableEmissionAndDespawn()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Stop();
		}
		m_isDespawning = true;
		m_despawnTimer = particleLifetime;
	}

	void Update()
	{
		if (!m_isDespawning)
		{
			return;
		}
		m_despawnTimer -= Time.deltaTime;
		if (m_despawnTimer <= 0f)
		{
			m_isDespawning = false;
			Despawn();
		}
	}
}
