/*
 * Plays the melee trigger, waits 0.1 s, then spawns one random hit prefab at bulletPos, without
 * using bulletAmount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeleeController : WeaponController
{
    protected override IEnumerator Strike()
    {
        anim.SetTrigger(animTrigger);
        yield return new WaitForSeconds(0.1f);

        Instantiate(GetRandomBullet(), bulletPos.position, Quaternion.identity);
    }
}
