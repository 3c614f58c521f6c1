/*
 * Returns a pooled particle effect to SimplePool once its ParticleSystem has stopped, checking
 * every frame.
 */
using UnityEngine;

public class DespawnParticle : MonoBehaviour
{
    ParticleSystem m_particle_system;

    void Awake()
    {
        m_particle_system = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!m_particle_system.isPlaying)
        {
            SimplePool.Despawn(this.gameObject);
        }
    }
}
