/*
 * When this object's particle system reports collisions with another object, checks each event's
 * collider component and calls Extinguish on any ExtinguishableFire found there.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour {
    private ParticleSystem m_ParticleSystem;
    /// <summary>
    /// Reused on each callback so GetCollisionEvents fills one list instead of allocating a new
    /// one.
    /// </summary>
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    private void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    private void OnParticleCollision(GameObject other)
    {
        // Returns how many events were written into m_CollisionEvents, which bounds the loop
        // below.
        var collisionEvents = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        for (var i = 0; i < collisionEvents; i++)
        {
            // Check if collider has a ExtinguishableFire component
            var fire = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();

            if (fire != null)
            {
                fire.Extinguish();
            }
        }
    }
}
