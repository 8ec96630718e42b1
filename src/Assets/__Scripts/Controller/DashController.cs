/*
 * Halts the object by zeroing its Rigidbody2D's linear velocity.
 */
using UnityEngine;

public class DashController : MonoBehaviour
{
    public void StopDash()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
