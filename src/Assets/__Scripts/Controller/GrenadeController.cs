/*
 * Throws grenades with physics. For each of bulletAmount throws it plays the attack trigger, waits
 * 0.2 s, spawns a random bullet prefab and pushes it forward and upward with a force scaled by the
 * distance to the target, then waits out the rest of attackSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeController : WeaponController
{
    [SerializeField] private float throwForce;

    protected override IEnumerator Strike()
    {
        int bulletFired = 0;
        GameObject bulletPrefab = GetRandomBullet();

        while (bulletFired < bulletAmount)
        {
            anim.SetTrigger(animTrigger);
            yield return new WaitForSeconds(0.2f);

            GameObject bullet = Instantiate(bulletPrefab, bulletPos.position, bulletPos.rotation);
            Rigidbody2D grenadeMove = bullet.GetComponent<Rigidbody2D>();
            // Force grows with distance and caps at 500: 5 units gives 330, and 10 units gives
            // 660, which becomes 500; the upward part is 1.4 times this.
            throwForce = Vector3.Distance(transform.position, target.position) * 66f;
            if (throwForce > 500f)
            {
                throwForce = 500f;
            }
            grenadeMove.AddForce((bullet.transform.right * throwForce) + (Vector3.up * throwForce * 1.4f));
            grenadeMove.AddTorque(-3f);

            yield return new WaitForSeconds(attackSpeed - 0.2f);

            bulletFired++;
        }
    }
}
