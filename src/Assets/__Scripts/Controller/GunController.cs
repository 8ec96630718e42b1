/*
 * Fires bulletAmount bullets per attack, each one attackSpeed apart: 0.1 s before the shot plus
 * attackSpeed minus 0.1 after it. Before the burst it either crouches, shifting the weapon down
 * and using the "Crouch"-prefixed trigger, or stands back up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunController : WeaponController
{
    protected override IEnumerator Strike()
    {
        int bulletFired = 0;
        GameObject bulletPrefab = GetRandomBullet();
        string triggerStr = animTrigger;
        // ShouldCrouch draws a number from 0 to 99 and crouches only above 50, so about 49% of
        // attacks crouch when crouching is enabled.
        if (ShouldCrouch())
        {
            Crouch();
            triggerStr = "Crouch" + animTrigger;
        }
        else
        {
            Stand();
        }

        while (bulletFired < bulletAmount)
        {
            anim.SetTrigger(triggerStr);
            yield return new WaitForSeconds(0.1f);

            GameObject bullet = Instantiate(bulletPrefab, bulletPos.position, bulletPos.rotation);
            BulletMovement bulletMove = bullet.GetComponent<BulletMovement>();
            // Prefabs without a BulletMovement are still fired, just without a target.
            if (bulletMove != null)
            {
                bulletMove.SetTarget(target);
            }
            if (muzzleEffect != null)
            {
                Instantiate(muzzleEffect, bulletPos.position, bulletPos.rotation);
            }

            yield return new WaitForSeconds(attackSpeed - 0.1f);

            bulletFired++;
        }
    }
}
