/*
 * Handles particle hits for a shotgun spread. Every collision event with an object sends it a
 * Damage message of 5 together with the Source shooter, so one object struck by several pellets is
 * damaged once per pellet.
 */
using UnityEngine;

public class ShotgunCollision : MonoBehaviour
{
    private ParticleCollisionEvent[] collisionEvents;
    public ParticleSystem BulletParticleSystem;
    public Transform Source;

    public void Init(Transform source)
    {
        Source = source;
    }

    void OnParticleCollision(GameObject obj)
    {
        // The event buffer is reallocated only when the size the particle system asks for changes.
        if (collisionEvents == null || collisionEvents.Length != BulletParticleSystem.GetSafeCollisionEventSize())
        {
            collisionEvents = new ParticleCollisionEvent[BulletParticleSystem.GetSafeCollisionEventSize()];

        }
        int meCount = BulletParticleSystem.GetCollisionEvents(obj, collisionEvents);
        for (int i = 0; i < meCount; i++)
        {
            obj.SendMessage("Damage", new object[] { 5f, Source }, SendMessageOptions.DontRequireReceiver);
        }
    }
}
