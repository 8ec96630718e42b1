/*
 * Explodes a grenade after timer seconds or on hitting another team's Hitbox. It spawns the
 * explosion prefab and then either a damage object or direct damage to every Hitbox within radius,
 * and finally destroys itself.
 */
using UnityEngine;

public class ExplodeGrenade : MonoBehaviour
{
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private GameObject damageObject;

    [SerializeField] private bool castDamageInRadius;
    [SerializeField] private float radius;
    [SerializeField] private float damage;
    /// <summary>
    /// Guards against a second explosion when both the timer and a collision fire.
    /// </summary>
    private bool exploded;
    [SerializeField] private LayerMask castDamageLayerMask;

    [SerializeField] public int TeamID = 2;
    [SerializeField] private float timer = 3f;

    void Start()
    {
        Invoke("Explode", timer);
    }

    void Explode()
    {
        if (!exploded)
        {
            exploded = true;
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            if (!castDamageInRadius)
            {
                Instantiate(damageObject, transform.position, Quaternion.identity);
            }
            else
            {
                CastDamageInRadius();
            }

            Destroy(gameObject);
        }
    }

    private void CastDamageInRadius()
    {
        // Unlike the collision check, no TeamID filter applies here; only the layer mask selects
        // the targets.
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, radius, castDamageLayerMask);
        foreach (Collider2D hit in hits)
        {
            Hitbox destructObj = hit.transform.GetComponent<Hitbox>();
            if (destructObj != null)
            {
                destructObj.Damage(damage);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Same-team Hitboxes and objects without a Hitbox do not set it off, so the grenade then
        // waits for its timer.
        if (other.gameObject.GetComponent<Hitbox>() != null && other.gameObject.GetComponent<Hitbox>().TeamID != TeamID)
        {
            Explode();
        }
    }
}
