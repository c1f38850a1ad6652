/*
 * Drives a TNT object in one of two roles. With an InteractableObject present, the object's death
 * spawns the exlosive prefab at this spot and removes this object. Without one, the countdown
 * starts at once. After time_to_explode seconds BOOM shows the explosion effect for two seconds
 * and damages each collider in radius whose object has an IDamagable, with linear falloff. It then
 * plays the explosion sound and destroys this object.
 */
using UnityEngine;

public class TNT_Effect : MonoBehaviour
{
    public GameObject exlosive;
    public GameObject explosion;
    public float time_to_explode;
    private bool exploding;
    private InteractableObject tnt_io;
    private float timer;
    public float radius = 5f;
    public float nearest_damage = 100f;
    public float farest_damage = 10f;

    private void Start()
    {
        tnt_io = GetComponent<InteractableObject>();
        if (tnt_io != null)
        {
            // This instance never counts down; the spawned exlosive instance takes over at the
            // same position.
            tnt_io.OnDeath += (InteractableObject obj) => {
                GameObject t = Instantiate(exlosive);
                t.transform.position = transform.position;

                Destroy(gameObject);
            };
        }
        else
            exploding = true;
    }

    private void Update()
    {
        if (exploding == false)
            return;

        timer += Time.deltaTime;
        // Example: with time_to_explode 3, BOOM runs on the first frame after the timer passes 3
        // seconds.
        if (timer < time_to_explode)
            return;

        BOOM();
    }

    private void BOOM()
    {
        GameObject effect = Instantiate(explosion);
        Destroy(effect, 2f);
        effect.transform.position = transform.position;
        exploding = false;

        Collider[] c = Physics.OverlapSphere(transform.position, radius);

        for (int i = 0; i < c.Length; i++)
        {
            IDamagable d = c[i].GetComponent<IDamagable>();
            if(d != null)
            {
                float distance = Vector3.Distance(transform.position, c[i].transform.position);
                // Linear falloff: with radius 5, a target 2 units away gets value 0.6 and damage
                // (100-10)*0.6+10 = 64 with the default values; a target whose centre lies past the
                // radius gets the farest damage.
                float value = Mathf.Clamp01(1f - (distance / radius ));
                float damage = (nearest_damage - farest_damage) * value + farest_damage;
                d.TakeDamage(damage);
            }
        }
        Sounder.Instance.Play("Explosion");
        Destroy(gameObject);
    }
}
