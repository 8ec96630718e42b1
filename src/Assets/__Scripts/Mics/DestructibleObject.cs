/*
 * A breakable prop: Start fills health to maxHealth and Damage lowers it. At zero it spawns the
 * optional remains and effect at its own position and rotation, then destroys itself.
 */
using UnityEngine;

public class DestructibleObject : MonoBehaviour, IHarmable
{
    [SerializeField]
    private GameObject remainingObject;
    [SerializeField]
    private GameObject destructEffect;

    [SerializeField]
    private float maxHealth;
    private float health;

    public void SetHealth(float value)
    {
        // Clamps to 0..maxHealth, so health 5 with damage 8 becomes 0 rather than -3.
        health = Mathf.Clamp(value, 0, maxHealth);
    }

    public void Damage(float damage)
    {
        SetHealth(GetCurrentHealth() - damage);
        if (GetCurrentHealth() <= 0)
        {
            Destruct();
        }
    }

    public float GetMaxHealth()
    {
        return maxHealth;
    }

    public float GetCurrentHealth()
    {
        return health;
    }

    private void Start()
    {
        SetHealth(GetMaxHealth());
    }

    private void Destruct()
    {
        // Unassigned prefabs are skipped, so either one can be left empty.
        if (remainingObject)
        {
            Instantiate(remainingObject, transform.position, transform.rotation);
        }
        if (destructEffect)
        {
            Instantiate(destructEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
