/// <summary>
/// Contract for objects with health that take damage and can have their health set.
/// </summary>
public interface IHarmable
{
    void Damage(float damage);
    float GetCurrentHealth();
    float GetMaxHealth();

    void SetHealth(float amount);
}
