/*
 * After StartFlyRocket, flies the rocket forward until it has travelled 100 units or a raycast
 * hits something just ahead, then explodes. The explosion hides the rocket, stops its particles
 * and moves a separate explosion object to the spot. It also damages tagged targets within 10
 * units by distance. Two seconds later it hides the explosion and raises FlyEndEvent. SetDefault
 * restores the look a new flight needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    private bool IsFly;

    public Action FlyEndEvent;

    private Vector3 startPos;
    public GameObject Explosion;
    public Renderer rend;

    public ParticleSystem Fire;
    public ParticleSystem Smoke;

    private Transform Source;

    public void StartFlyRocket(Transform source)
    {
        IsFly = true;
        // The 100-unit range is measured from this world position.
        startPos = transform.position;
        Source = source;
    }

    public void SetDefault()
    {
        // Returns the rocket to local origin, 0.1 scale and -90 on x, with the renderer and
        // particles on.
        transform.localScale = Vector3.one * 0.1f;
        transform.localEulerAngles = Vector3.zero.SetX(-90);
        transform.localPosition = Vector3.zero;
        rend.enabled = true;
        Fire.emissionRate = Smoke.emissionRate = 20;
    }

    private void FixedUpdate()
    {
        if (IsFly)
        {
            if (Vector3.Distance(transform.position, startPos) >= 100)
            {
                EndFly();
            }
            RaycastHit hit;
            Ray ray = new Ray(transform.position, transform.forward);
            // Looks 2 units ahead on every layer except layer 11, unless the flight has just ended
            // at 100 units, so the rocket explodes once.
            if (IsFly && Physics.Raycast(ray, out hit, 2f, ~(1 << 11)))
            {
                EndFly();
            }
            // forward is a world direction, so the rocket moves along its facing.
            transform.Translate(transform.forward, Space.World);
        }
    }

    private void EndFly()
    {
        // Clearing IsFly first stops FixedUpdate from setting off a second explosion.
        IsFly = false;
        rend.enabled = false;
        Fire.emissionRate = Smoke.emissionRate = 0;
        Explosion.transform.position = transform.position;
        // Detached so the explosion stays at the blast point rather than following the rocket.
        Explosion.transform.SetParent(null);
        Explosion.gameObject.SetActive(true);

        var selected = Physics.SphereCastAll(transform.position, 10f, transform.forward, 0, ~(1 << 11)).Where(x => x.transform.CompareTag("Enemy") || x.transform.CompareTag("Player")).ToList();

        foreach (var item in selected)
        {
            // Damage falls linearly to zero at 10 units: a target 4 units away takes 60, and one
            // at 10 or more takes 0.
            float dam = 100 - Mathf.Clamp01(Vector3.Distance(item.transform.position, transform.position) / 10) * 100;

            // Sent as one object array of damage and source; objects without a Damage method are
            // skipped silently.
            item.transform.SendMessage("Damage", new object[] { dam, Source }, SendMessageOptions.DontRequireReceiver);
        }

        // The coroutine is started by name, so it must remain an IEnumerator method on this
        // component.
        StartCoroutine("WaitExplosion");
    }

    private IEnumerator WaitExplosion()
    {
        yield return new WaitForSeconds(2);
        Explosion.gameObject.SetActive(false);
        if (FlyEndEvent != null)
            FlyEndEvent();
    }
}
