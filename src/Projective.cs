/*
 * Moves a projectile in a straight line toward a fixed point while checking for enemies along the
 * way. Init places it, stores the target, speed and callback, and activates it; Update does
 * nothing until then. A hit on an Enemy-tagged object runs the callback. A hit or arrival at the
 * target deactivates the projectile and destroys it, or its parent, three seconds later.
 * Subclasses replace DamageEnemy to change what counts as a hit.
 */
using System;
using UnityEngine;

public class Projective : MonoBehaviour
{
    protected Vector3 target;
    private float speed;
    protected Action collision_action;
    protected bool inited;
    public Transform parent;

    /// <summary>
    /// Настройка параметров луча
    /// </summary>
    /// <param name="start">Позиция начала</param>
    /// <param name="end">Позиция конца</param>
    /// <param name="speed">Скорость полетаы</param>
    /// <param name="collision_action">Действие при пересечении с целью</param>
    public void Init(Vector3 start, Vector3 end, float speed, Action collision_action)
    {
        // The parent is moved as well because, when set, it is the object destroyed after the
        // flight.
        if(parent != null)
            parent.position = start;
        transform.position = start;
        target = end;
        this.speed = speed;
        this.collision_action = collision_action;
        transform.LookAt(target);
        gameObject.SetActive(true);
        inited = true;
    }

    private void Update()
    {
        if (inited == false)
            return;

        // Speed is scaled by 5 here, so speed 10 covers 50 units per second.
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime * 5);
        transform.LookAt(target);
        DamageEnemy();
        Debug.DrawRay(transform.position - transform.forward * 2f, transform.forward, Color.red, 2f);
        Debug.DrawLine(transform.position, target, Color.white);
        
        // MoveTowards stops exactly on the target, so the distance reaches zero and this check
        // passes on arrival.
        if (Vector3.Distance(transform.position, target) > speed * Time.deltaTime)
            return;
        // Reaching the point without a hit ends the flight the same way a hit does.
        inited = false;
        gameObject.SetActive(false);
        GameObject w = parent == null ? gameObject : parent.gameObject;
        Destroy(w, 3f);
    }

    // Попутно ищем врагов
    protected virtual void DamageEnemy()
    {
        RaycastHit rch;
        // The ray starts 2 units behind the projectile and is 2 units long, so it covers the
        // stretch just behind the current position.
        if (Physics.Raycast(transform.position - transform.forward * 2f, transform.forward, out rch, 2f))
        {
            // Anything not tagged Enemy is ignored and the flight goes on.
            if (rch.transform.CompareTag("Enemy"))
            {
                collision_action.Invoke();
                Debug.Log("Complit");
            }
            else
                return;
            inited = false;
            gameObject.SetActive(false);
            GameObject w = parent == null ? gameObject : parent.gameObject;
            Destroy(w, 3f);
        }
    }
}
