/// <summary>
/// Contracts for objects that take damage and report health, and for lootable objects.
/// </summary>
public interface IDamagable
{
    void TakeDamage(float damage);
    void TakeDamage(float damage, IDamagable sender);

    float GetCurrentHP();
    float GetMaxHP();
}

public interface ILootable
{
    bool IsContainer { get; }
    Loot LootInfo { get; }
}
