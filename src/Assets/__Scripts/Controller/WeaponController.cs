using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base weapon. Subclasses override Strike for the actual firing pattern.
/// </summary>
public class WeaponController : MonoBehaviour
{
    [SerializeField]
    [HideInInspector] public Animator anim;
    [SerializeField] protected string animTrigger;
    [SerializeField] protected Transform bulletPos;
    [SerializeField] protected GameObject[] prefabBullets;

    [SerializeField] private WeaponController meleeWeapon;
    [HideInInspector] public WeaponController currentMelee;

    [SerializeField] protected GameObject muzzleEffect;

    [SerializeField] protected bool shouldCrouch;
    [SerializeField] protected float crouchDistance;

    protected Transform target;

    [SerializeField] protected float weaponRange = 1f; //khoảng cách tối đa mà vũ khí có thể tấn công

    [SerializeField] public float maxTimeWaitForAttack = 1f; //khoảng thời gian tối đa chờ đợi trước khi tấn công

    [SerializeField] public float attackSpeed = 0.5f; //thời gian để bắn ra 1 viên đạn/thời gian để dậm liên tục 1 combo (nếu là Melee)
    [SerializeField] public int bulletAmount = 1; //số lượng đạn bắn ra với 1 lần tấn công (nếu là Melee thì sẽ là số combo) (nếu la Gun sẽ là số viên đạn bắn trong 1 lần)

    /// <summary>
    /// The melee child copies anim, so anim must be set before Init. EnemyController assigns it
    /// first.
    /// </summary>
    public void Init(Transform target)
    {
        this.target = target;
        if (meleeWeapon != null)
        {
            currentMelee = Instantiate(meleeWeapon, transform);
            currentMelee.anim = anim;
            currentMelee.Init(target);
        }
    }

    protected void Crouch()
    {
        // Lowers the weapon by crouchDistance in local space. Stand puts it back at the parent's
        // origin.
        transform.localPosition = new Vector3(0f, -crouchDistance, 0f);
    }

    protected bool ShouldCrouch()
    {
        // The int Range excludes its max, so values are 0..99. Values above 50 give a 49 in 100
        // chance.
        return shouldCrouch && (target.GetComponent<PlayerController>() != null) && Random.Range(0, 100) > 50;
    }

    protected void Stand()
    {
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns 0 when out of range, 1 when the melee weapon is used, 2 for this weapon's Strike.
    /// Melee wins whenever the target is within its range.
    /// </summary>
    public int Attack()
    {
        if (DistanceToTarget() > weaponRange)
        {
            return 0;
        }
        if (currentMelee != null && DistanceToTarget() <= currentMelee.weaponRange)
        {
            currentMelee.Attack();
            return 1;
        }
        StartCoroutine(Strike());
        return 2;
    }

    protected virtual IEnumerator Strike()
    {
        yield return new WaitForSeconds(0.1f);
    }

    private float DistanceToTarget()
    {
        return Vector3.Distance(transform.position, target.position);
    }

    protected GameObject GetRandomBullet()
    {
        // Returns null when no prefabs are set.
        if (prefabBullets.Length == 0)
        {
            return null;
        }
        else if (prefabBullets.Length > 1)
        {
            int rand = Random.Range(0, prefabBullets.Length);
            return prefabBullets[rand];
        }
        else
        {
            return prefabBullets[0];
        }
    }
}
