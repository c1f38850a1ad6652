using System;
using UnityEngine;

/// <summary>
/// Anything in the world or in the backpack: an item, a resource node, a container or a building.
/// The ID indexes IOCollection; the infos say how it is equipped, consumed and gathered.
/// </summary>
public class InteractableObject : MonoBehaviour, IDamagable, ILootable
{
    public int ID;
    public string io_name;
    public Sprite icon;

    public bool is_eqipable;
    public bool is_consumable;
    public bool is_building;
    public bool is_selectable = true;
    public bool is_container;

    public EqipableItemInfo eqipable_info;
    public ConsumableInfo consumable_info;
    public GatherInfo gather_info;
    public Loot loot;

    public float HP;
    public float MaxHP;

    public event Action<InteractableObject> OnDamageTaken;
    public event Action<InteractableObject> OnDeath;
    public event Action<InteractableObject> OnDestroyed;

    public bool IsContainer { get { return is_container; } }
    public Loot LootInfo { get { return loot; } }

    /// <summary>
    /// A dead object takes no more damage, so OnDeath fires once, unless a handler refills HP.
    /// </summary>
    public void TakeDamage(float damage)
    {
        if (HP <= 0)
            return;

        HP -= damage;
        OnDamageTaken?.Invoke(this);

        if (HP <= 0)
        {
            HP = 0;
            OnDeath?.Invoke(this);
        }
    }

    public void TakeDamage(float damage, IDamagable sender)
    {
        TakeDamage(damage);
    }

    public float GetCurrentHP()
    {
        return HP;
    }

    public float GetMaxHP()
    {
        return MaxHP;
    }

    void OnDestroy()
    {
        OnDestroyed?.Invoke(this);
    }
}
