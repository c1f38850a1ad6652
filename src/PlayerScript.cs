/*
 * Runs the player character: Init must run before the first Update, since Walk and the animation
 * code use the agent and the path buffer that Init creates, and Init also sets up the stats and
 * starts the hunger coroutine. Each frame, Update tracks the turn rate, then, unless inactive,
 * steers toward destiny through the NavMesh, updates the path marker and, while fighting, lets
 * Fight chase the enemy and call Attack once the cooldown allows. FixedUpdate fires the
 * destination's pending action once it is reached. All hp loss passes through HiddenDamage, which
 * refreshes the low-hp overlay and triggers Death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour, IDamagable
{
    /// <summary>
    /// Holds where the player is walking and what runs on arrival; reached stays true after the
    /// action fires until a Set or Clear resets it.
    /// </summary>
    public class DestinationInfo
    {
        public float distance;
        public bool reached;
        public Action on_reach_action;

        public Transform target;
        Vector3 _position;
        public Vector3 position
        {
            // A followed Transform wins over the stored point, so a moving target is tracked every
            // frame.
            get { return target == null ? _position : target.position; }
            set
            {
                target = null;
                _position = value;
            }
        }

        public bool HasAction => on_reach_action != null;
        public bool HasTarget => target != null;

        /// <summary>
        /// Leaves _position as it was; the Set overloads overwrite it or replace it with a target.
        /// </summary>
        public void Clear()
        {
            distance = 0;
            reached = false;
            on_reach_action = null;
            target = null;
        }

        public void Set(Vector3 pos)
        {
            Clear();
            _position = pos;
        }
        public void Set(Vector3 pos, float dist, Action on_reach)
        {
            Set(pos);
            distance = dist;
            on_reach_action = on_reach;
        }
        public void Set(Transform tr, float dist)
        {
            Clear();
            target = tr;
            distance = dist;
        }
        public void Set(Transform tr, float dist, Action on_reach)
        {
            Set(tr, dist);
            on_reach_action = on_reach;
        }
    }

    [Header("General")]
    public PlayerContainer backpack;
    public Animator anim;
    public Transform weapon_handler;
    public PlayerSounds sounds;

    [Header("Stats")]
    public Stat hp;
    public Stat hunger;

    [Header("Path")]
    public SpriteRenderer sprite_target;
    public Sprite walk_sprt, select_sprt;
    public float speed;

    [Header("UI")]
    public Sprite default_eqipable_icon;
    [SerializeField] Image eqipable_icon;
    [SerializeField] Text AmmoInfo;

    [HideInInspector] public bool inactive;

    [HideInInspector] public bool brake_action_on_water_collision;

    public event Action OnDamageTaken;
    public event Action<int> OnEqip;
    public event Action<int> OnConsume;
    public event Action<int> OnKill;

    public DestinationInfo destiny;
    InteractableObject equiped_item;
    InteractableObject default_equiped_item;
    NavMeshAgent agent;
    IDamagable target_enemy;
    /// <summary>
    /// Keyed by each Stat's own name, so SetStat and Consume only work with names matching hp.name
    /// or hunger.name; equal names would make Init throw on Add.
    /// </summary>
    Dictionary<string, Stat> stats;

    bool target_shown;

    float cd_timer;

    float rotation_y, rotation_delta;

    NavMeshPath temp_path;

    public void Init()
    {
        agent = GetComponent<NavMeshAgent>();

        backpack.Init();
        backpack.owner = transform;

        default_equiped_item = new InteractableObject();
        default_equiped_item.is_eqipable = true;
        default_equiped_item.icon = default_eqipable_icon;
        default_equiped_item.eqipable_info = DefaultValues.default_equiped_item_info;

        equiped_item = default_equiped_item;

        stats = new Dictionary<string, Stat>();
        stats.Add(hp.name, hp);
        stats.Add(hunger.name, hunger);

        hp.ReferedSlider = MainController.Instance.player_frame.hp_slider;
        hunger.ReferedSlider = MainController.Instance.player_frame.food_slider;

        hp.MaxValue = 200;
        hp.CurrentValue = 200;

        hunger.MaxValue = 125;
        hunger.CurrentValue = 125;

        temp_path = new NavMeshPath();

        StartCoroutine(crt_Hunger());
    }
    void Start()
    {
        destiny = new DestinationInfo() { position = transform.position };
    }

    public bool Fighting => target_enemy != null;

    public bool PathTargetReached => agent.remainingDistance < 1f;

    public InteractableObject EquipedItem
    {
        get { return equiped_item; }
        // Swapping out a real item first puts its ID back in the backpack; if Add fails, the
        // setter returns early and nothing changes. A non-default value is spawned again through
        // IOCollection.Create rather than reused, then attached to weapon_handler with its in-hand
        // transform.
        set
        {
            if (equiped_item != default_equiped_item)
            {
                if (!backpack.Add(equiped_item.ID))
                    return;

                Destroy(equiped_item.gameObject);

                equiped_item.is_selectable = true;
            }

            eqipable_icon.sprite = value.icon;
            equiped_item = value == default_equiped_item ? default_equiped_item : IOCollection.Create(value.ID);
            MainController.Instance.bullet_controller.WeaponChanged();

            if (equiped_item == default_equiped_item)
                return;

            RefreshEquipedInfo(value.ID);

            equiped_item.transform.SetParent(weapon_handler);
            equiped_item.transform.localPosition = equiped_item.eqipable_info.in_hand_position;
            equiped_item.transform.localEulerAngles = equiped_item.eqipable_info.in_hand_rotation;
            equiped_item.transform.localScale = equiped_item.eqipable_info.in_hand_scale;
            equiped_item.is_selectable = false;

            OnEqip?.Invoke(equiped_item.ID);

            sounds.PlayAction("PickUp");
        }
    }
    /// <summary>
    /// Only IDs 62 through 68 show a count, read from backpack.Ammo under the weapon's own ID; any
    /// other item or a stale ID clears the text.
    /// </summary>
    public void RefreshEquipedInfo(int id)
    {
        if (equiped_item.ID == id)
        {
            AmmoInfo.text = $"{(id >= 62 && id <= 68 ? MainController.Instance.player.backpack.Ammo[id].ToString() : string.Empty)}";
        }
        else { AmmoInfo.text = string.Empty; }
    }

    public void MaximizeHP()
    {
        // hp is restored only when the rewarded ad call returns true.
        if (!Ads.instance.ShowRewAds())
            return;

        SetStat("hp", 200);
    }
    public void MaximizeHunger()
    {
        if (!Ads.instance.ShowRewAds())
            return;

        SetStat("hunger", 125);
    }
    public void SetStat(string stat, int value)
    {
        Stats[stat].SetCurrentValue(value);
        UpdateHpPopup();
    }
    /// <summary>
    /// The overlay fades in below 51 hp: at hp 20 alpha is (50 - 20) / 50 = 0.6, at hp 50 it is 0.
    /// </summary>
    public void UpdateHpPopup()
    {
        MainController.Instance.player_frame.HpIsLow = hp.CurrentValue <= 50;
        MainController.Instance.overlay.low_hp_overlay.gameObject.SetActive(hp.CurrentValue <= 50);
        if (hp.CurrentValue <= 50)
        {
            MainController.Instance.overlay.low_hp_overlay.color = new Color(1, 1, 1, (50 - hp.CurrentValue) / 50);
        }
    }

    public void UpdateDestination()
    {
        anim.SetBool("Fishing", false);
        StopFight();

        sprite_target.transform.position = destiny.position + Vector3.up;
        target_shown = false;
        HideMarks();
    }

    public void StartFight(IDamagable enemy)
    {
        target_enemy = enemy;
    }
    public void StopFight()
    {
        anim.SetBool("ToDefault", true);
        target_enemy = null;
    }
    
    public void TakeDamage(float damage, IDamagable sender)
    {
        TakeDamage(damage);

        // Only Enemy senders start a fight and open the enemy card; other senders just cause
        // damage.
        if (sender is Enemy)
        {
            var enemy = sender as Enemy;
            StartFight(enemy);
            MainController.Instance.inter_controller.ShowCard(enemy, enemy.Icon, enemy.Name);
        }
    }

    public void TakeDamage(float damage)
    {
        HiddenDamage(damage);

        // The hit animation is skipped on a killing blow, so it does not clash with the Death
        // trigger.
        if (hp.CurrentValue > 0)
            anim.SetTrigger("Damaged");

        sounds.TakeDamage();

        MainController.Instance.overlay.Damage();
    }
    void HiddenDamage(float damage)
    {
        hp.CurrentValue -= damage;
        UpdateHpPopup();

        // Death runs once, on the hit that takes hp to zero; OnDamageTaken still fires after Death
        // in the same call.
        if (hp.CurrentValue <= 0 && hp.CurrentValue + damage > 0)
            Death();

        OnDamageTaken?.Invoke();
    }

    public float GetCurrentHP()
    {
        return hp.CurrentValue;
    }

    public float GetMaxHP()
    {
        return hp.MaxValue;
    }

    [ContextMenu("KMP")]
    void Death()
    {
        SpecialUIController.Instance.Show("lose");
        anim.SetTrigger("Death");
        // Disabling the component stops Update and FixedUpdate, but the hunger coroutine keeps
        // running; the once-only check in HiddenDamage keeps Death from repeating.
        enabled = false;
        sounds.Speed = 0;
        Ads.instance.ShowAds(1f);
    }
    void Attack()
    {
        // Resetting the timer here starts the next cooldown, even when the attack is then
        // cancelled for lack of ammo.
        cd_timer = 0;

        if (equiped_item.ID >= 62 && equiped_item.ID <= 68)
        {
            if (backpack.Ammo[equiped_item.ID] > 0)
            {
                backpack.Ammo[equiped_item.ID]--;
                backpack.Sort();
                RefreshEquipedInfo(equiped_item.ID);
            }
            else
            {
                MessageQueue.Add(new Message("Out of ammunition", IOCollection.GetInfo(equiped_item.eqipable_info.consumable_item).icon));
                StopFight();
                return;
            }
        }
        else if (equiped_item.eqipable_info.UseConsumes)
        {
            if (backpack.GetContainer().Contains(equiped_item.eqipable_info.consumable_item))
            {
                backpack.Remove(equiped_item.eqipable_info.consumable_item);
            }
            else
            {
                MessageQueue.Add(new Message("Out of ammunition", IOCollection.GetInfo(equiped_item.eqipable_info.consumable_item).icon));
                StopFight();
                return;
            }
        }

        // Captured so a projectile that lands later still hits the enemy it was fired at, even
        // after target_enemy changes or is cleared.
        IDamagable enemy = target_enemy;

        if (equiped_item.ID < 62 || equiped_item.ID > 68)
            anim.SetTrigger("Attack");

        Action action = () =>
        {
            // EquipedItem is read when the action runs, so a projectile's damage uses whatever
            // weapon is held at impact.
            enemy.TakeDamage(EquipedItem.eqipable_info.base_value, this);
            MainController.Instance.inter_controller.card.SetValue(enemy, false);

            sounds.PlayAction("Attack");

            // The kill check runs after every hit, so an enemy already at zero hp ends the fight
            // on the next hit too.
            if (enemy.GetCurrentHP() <= 0)
            {
                StopFight();

                if (enemy is Enemy)
                {
                    MainController.Instance.AddXP((enemy as Enemy).xp);
                    OnKillEventCall(enemy as Enemy);
                }
            }
        };

        if (equiped_item.eqipable_info.UseConsumes)
        {
            if (!(equiped_item.ID >= 62 && equiped_item.ID <= 68))
            {
                sounds.PlayAction("Arrow");

                Projective projective = IOCollection.Create(equiped_item.eqipable_info.consumable_item).GetComponentInChildren<Projective>();
                projective.Init(transform.position + Vector3.up, (target_enemy as MonoBehaviour).transform.position, 15, action);
            }
            else
            {
                float range = equiped_item.eqipable_info.ErrorRange;
                // Item 67 fires eight projectiles that share the same action; each is scattered by
                // up to range times 10 on x and y, e.g. range 0.1 gives up to 1 unit off target.
                int amount = equiped_item.ID == 67 ? 8 : 1;
                for (int i = 0; i < amount; i++)
                {
                    Projective projective = IOCollection.Create(equiped_item.eqipable_info.consumable_item).GetComponentInChildren<Projective>();
                    projective.Init(equiped_item.eqipable_info.BulletStartPosition.position, (target_enemy as MonoBehaviour).transform.position + (new Vector3(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range), 0)) * 10, equiped_item.ID == 68 ? 5 : 10, action);
                }
            }
        }
        else
        {
            // Weapons that need no ammo or item deal damage at once, with no projectile.
            action();
        }
    }
    public void OnKillEventCall(Enemy enemy)
    {
        OnKill?.Invoke(enemy.ID);
    }

    void Update()
    {
        if (transform.eulerAngles.y != rotation_y)
        {
            // Clamped to ±1 so a wrap from 359 to 1 degrees reads as -1 rather than -358; Turn
            // then receives half of that.
            rotation_delta = Mathf.Clamp(transform.eulerAngles.y - rotation_y, -1f, 1f);
            rotation_y = transform.eulerAngles.y;
        }
        else
            rotation_delta = 0;


        // Rotation tracking still runs while inactive, so Turn is not stale when control resumes.
        if (inactive)
            return;

        Walk();
        CheckMarks();

        if(Fighting)
        {
            Fight();
        }
        // Uses |x| + |z| rather than the true speed, scaled so half of speed counts as full: speed
        // 4 with velocity (1, 0, 0.5) gives 1.5 / 2 = 0.75.
        float forward = Mathf.Clamp((Mathf.Abs(agent.velocity.z) + Mathf.Abs(agent.velocity.x)) / (speed * 0.5f), 0f, 1f);
        anim.SetFloat("Forward", forward, .1f, Time.deltaTime);
        anim.SetFloat("Turn", rotation_delta / 2, .1f, Time.deltaTime);

        sounds.Speed = forward;
    }

    public void LookAt(Transform target) => transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    void Walk()
    {
        // Recomputed every frame; for a point off the mesh, the last corner of a partial path is
        // the nearest reachable point, and the raw position is only used when no corners come
        // back.
        NavMesh.CalculatePath(transform.position, destiny.position, NavMesh.AllAreas, temp_path);
        if (temp_path.corners.Length > 1)
        {
            agent.SetDestination(temp_path.corners[temp_path.corners.Length - 1]);
        }
        else
        {
            agent.SetDestination(destiny.position);
        }
    }
    void Fight()
    {
        // The timer stops growing once past attack_cd, so it cannot pile up while the enemy is out
        // of range.
        if (cd_timer <= equiped_item.eqipable_info.attack_cd)
        {
            cd_timer += Time.deltaTime;
        }

        float d = Vector3.Distance(transform.position, (target_enemy as MonoBehaviour).transform.position);

        bool in_attack_distance = d < equiped_item.eqipable_info.effective_range;

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((target_enemy as MonoBehaviour).transform.position - transform.position), .1f);

        // Inside range the destination becomes the player's own spot, which stops the agent;
        // outside it, the player chases the enemy's current position.
        destiny.position = in_attack_distance ? transform.position : (target_enemy as MonoBehaviour).transform.position;

        if (in_attack_distance && cd_timer >= equiped_item.eqipable_info.attack_cd)
        {
            if (equiped_item.ID >= 62 && equiped_item.ID <= 68)
            {
                anim.SetTrigger("Fishing");
                anim.SetBool("ToDefault", false);
            }
            Attack();
        }
    }

    private void FixedUpdate()
    {
        // Does nothing unless an arrival action is pending and has not yet fired.
        if (!destiny.HasAction || destiny.reached)
            return;

        RaycastHit hit;

        bool reach = Vector3.Distance(transform.position, destiny.position) < destiny.distance;

        bool target_distance = false;

        if (destiny.target != null)
        {

            // With a target, arrival also counts when the first collider hit by a ray from 1 unit
            // up, capped at destiny.distance, is the target itself.
            bool raycast = Physics.Raycast(transform.position + Vector3.up, destiny.position - transform.position, out hit, destiny.distance);
             target_distance = raycast && destiny.target.gameObject == hit.collider.gameObject;
        }


        if (brake_action_on_water_collision)
        {
            // Touching anything tagged Water within 0.2 units fires the action early; the flag is
            // cleared so this applies to one trip only.
            Collider[] colliders = Physics.OverlapSphere(transform.position, .2f);

            bool find_water = false;

            foreach (var i in colliders)
                if (i.CompareTag("Water"))
                {
                    find_water = true;
                    break;
                }

            if (find_water)
            {
                destiny.on_reach_action.Invoke();
                destiny.reached = true;
                destiny.position = transform.position;
                brake_action_on_water_collision = false;
                return;
            }
        }


        if (target_distance || reach)
        {
            destiny.on_reach_action.Invoke();
            destiny.reached = true;
            // Parking the destination on the player's own position stops the agent, and reached
            // blocks a second call.
            destiny.position = transform.position;
        }

    }

    void HideMarks()
    {
        sprite_target.gameObject.SetActive(false);
        target_shown = false;
    }
    void CheckMarks()
    {
        // The marker only shows for plain point destinations: it hides once the agent is within 1
        // unit and spins 3 degrees per frame while walking.
        if (!destiny.HasTarget && target_shown && PathTargetReached)
        {
            HideMarks();
            return;
        }
        if (!PathTargetReached && !destiny.HasTarget)
        {
            if (!target_shown)
            {
                sprite_target.gameObject.SetActive(true);
                target_shown = true;
                sprite_target.sprite = walk_sprt;
                sprite_target.transform.localScale = Vector3.one;
            }

            sprite_target.transform.Rotate(0, 0, 3f);
        }
    }

    public void Uneqip()
    {
        if (equiped_item == default_equiped_item)
            return;

        // Goes through the setter, so if the backpack refuses the item, it stays equipped.
        EquipedItem = default_equiped_item;

        RefreshEquipedInfo(EquipedItem.ID);

        sounds.PlayAction("PickUp");
    }

    /// <summary>
    /// Drops hunger by 1 every 2 seconds, so a full 125 lasts about 250 seconds; it stops at zero,
    /// where starving costs 2 hp per tick.
    /// </summary>
    IEnumerator crt_Hunger()
    {
        var wfs = new WaitForSeconds(2);
        while (true)
        {
            yield return wfs;

            hunger.CurrentValue = Mathf.Max(0, hunger.CurrentValue - 1);
            // The food warning turns on at 30 or less.
            MainController.Instance.player_frame.FoodIsLow = hunger.CurrentValue <= 30;

            if (hunger.CurrentValue <= 0)
                HiddenDamage(2);
        }
    }

    public Dictionary<string, Stat> Stats => stats;


    public void Consume(ConsumableInfo consumable)
    {
        foreach (var modificator in consumable.consume_stats)
        {
            // Each modifier adds a random amount between its own CurrentValue and MaxValue,
            // clamped to the stat's range: +10 to +20 on 195 of 200 hp ends at 200.
            stats[modificator.name].CurrentValue = Mathf.Clamp(UnityEngine.Random.Range(modificator.CurrentValue, modificator.MaxValue) + stats[modificator.name].CurrentValue, 0, stats[modificator.name].MaxValue);
        }

        UpdateHpPopup();
    }

    public void Consume(InteractableObject consumable)
    {
        Consume(consumable.consumable_info);
        OnConsume?.Invoke(consumable.ID);
    }

    public void StartFishing(Vector3 point)
    {
        anim.SetBool("ToDefault", false);
        anim.SetTrigger("Fishing");
    }

    public float CurrentRange => EquipedItem.eqipable_info.effective_range;

    public void SetDefaultAinmation() => anim.SetBool("ToDefault", true);
}
