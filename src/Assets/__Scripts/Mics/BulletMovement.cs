/*
 * Moves a projectile each physics step, either straight along its local right scaled by direction
 * or, for HOMING after timeBeforeHoming runs out, steering by angular velocity against a target
 * given through SetTarget. A homing bullet with no target destroys itself.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour
{
    public enum MoveType
    {
        DIRECTION,
        HOMING
    }

    [SerializeField]
    private MoveType moveType;

    [SerializeField]
    private float moveSpeed = 100f;
    [SerializeField]
    private float rotationSpeed = 100f;

    [HideInInspector]
    public int direction = 1;

    [SerializeField]
    private float timeBeforeHoming;

    [SerializeField]
    private Rigidbody2D rig;

    private Transform target;

    private void FixedUpdate()
    {
        // The countdown keeps running every step; DIRECTION bullets never switch to homing.
        timeBeforeHoming -= Time.fixedDeltaTime;
        if (moveType == MoveType.HOMING && timeBeforeHoming <= 0)
        {
            HomingMissle();
        }
        else
        {
            DirectionMove();
        }

        // Flips the sprite horizontally to match direction, and this also applies while homing.
        transform.localScale = new Vector3(direction, 1, 1);
    }

    private void DirectionMove()
    {
        transform.Translate(Vector2.right * moveSpeed * direction * Time.fixedDeltaTime);
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    private void HomingMissle()
    {
        if (target == null)
        {
            Explode();
            return;
        }

        Vector2 direction = (Vector2)transform.position - (Vector2)target.transform.position;
        direction.Normalize();

        // The z of the cross product of the normalized offset and the bullet's right axis gives a
        // signed turn amount between -1 and 1, which is scaled by rotationSpeed.
        float rotateAmount = Vector3.Cross(direction, transform.right).z;
        rig.angularVelocity = rotationSpeed * rotateAmount;
        // Velocity is set along the current right axis each step, so speed stays at moveSpeed
        // while the heading changes.
        rig.velocity = transform.right * moveSpeed;
    }

    private void Explode()
    {
        Destroy(gameObject);
    }
}
