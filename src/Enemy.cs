using UnityEngine;

/// <summary>
/// A hostile animal: once its target comes within target_find_distance it runs to it and bites
/// every attack_cd seconds; it stops at 0 hp, and its NPCDestructor removes it.
/// </summary>
public class Enemy : MonoBehaviour, IDamagable
{
    public int ID;
    public string Name;
    public Sprite Icon;
    public int xp;

    public float attack_damage;
    public float attack_distance = 2f;
    public float attack_cd = 1.5f;
    public float max_hp;
    public float current_hp;
    public float target_find_distance = 15f;

    public bool BehaviourActivated = true;
    public bool Visible;

    public Animator anim;

    Transform target;
    NavMeshAgent agent;
    float cd_timer;

    public void Init(Transform target)
    {
        this.target = target;
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (!BehaviourActivated || target == null || current_hp <= 0)
            return;

        float d = Vector3.Distance(transform.position, target.position);
        if (d > target_find_distance)
            return;

        cd_timer += Time.deltaTime;
        if (d > attack_distance)
        {
            agent.SetDestination(target.position);
            return;
        }

        agent.SetDestination(transform.position);
        transform.LookAt(target);
        if (cd_timer < attack_cd)
            return;

        cd_timer = 0;
        anim.SetTrigger("Attack");
        target.GetComponent<IDamagable>().TakeDamage(attack_damage, this);
    }

    public void TakeDamage(float damage)
    {
        if (current_hp <= 0)
            return;

        current_hp -= damage;
        if (current_hp <= 0)
        {
            current_hp = 0;
            // A body takes no more hits: later projectiles and blasts pass it by.
            GetComponent<Collider>().enabled = false;
            anim.SetTrigger("Death");
            agent.SetDestination(transform.position);
        }
    }

    public void TakeDamage(float damage, IDamagable sender)
    {
        TakeDamage(damage);
    }

    /// <summary>
    /// Receives SendMessage("Damage", { damage, source }) from bullets and rockets.
    /// </summary>
    public void Damage(object[] damage_and_source)
    {
        TakeDamage((float)damage_and_source[0]);
    }

    public float GetCurrentHP()
    {
        return current_hp;
    }

    public float GetMaxHP()
    {
        return max_hp;
    }
}
