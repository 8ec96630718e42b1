/*
 * Moves the camera each frame toward either a locked point, set with TurnLockOn, or the player
 * offset by the border values, then clamps it to the min and max bounds. Movement is a lerp, so
 * the camera closes a fraction of the gap each frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float followSpeed = 2f;

    public float minDistance = 0.2f;

    private Transform player;

    public float horizontalBorder;
    public float verticalBorder;

    public float minY;
    public float maxY;
    public float minX;
    public float maxX;

    bool lockOn = false;
    Transform lockPoint = null;

    public void TurnLockOn(Transform point)
    {
        // A null point just releases the lock.
        if (point == null)
        {
            lockOn = false;
            return;
        }
        lockPoint = point;
        lockOn = true;
    }

    public void TurnOffLock()
    {
        lockOn = false;
    }

    private Transform Player
    {
        get
        {
            if (player == null)
            {
                // Cached after the first lookup; a PlayerController must exist in the scene.
                player = FindObjectOfType<PlayerController>().transform;
            }
            return player;
        }
    }

    void Update()
    {
        if (lockOn)
        {
            LockToPoint(lockPoint);
        }
        else
        {
            Follow(Player);
        }
    }

    private void LockToPoint(Transform point)
    {
        if (point != null)
        {
            // Locking keeps the camera's z and skips the bounds. At 60 fps with followSpeed 2 it
            // covers about 3% of the remaining distance per frame.
            transform.position = Vector3.Lerp(transform.position, new Vector3(point.position.x, point.position.y, transform.position.z), Time.deltaTime * followSpeed);
        }
        else
        {
            // Falls back to following the player if the locked point has been destroyed.
            Follow(Player);
        }
    }

    private void Follow(Transform Player)
    {
        if (Player != null)
        {
            float speed = followSpeed;
            if (transform.position.x < Player.position.x + horizontalBorder || transform.position.x > Player.position.x - horizontalBorder)
            {
                speed = followSpeed;
            }
            else
            {
                speed = 0;
            }
            // The aim point is the player shifted by horizontalBorder and verticalBorder, so
            // positive values place the player left of and below the centre.
            Vector3 newPos = Vector3.Lerp(transform.position, new Vector3(Player.position.x + horizontalBorder, Player.position.y + verticalBorder, transform.position.z), Time.deltaTime * speed);
            // Clamping happens after the lerp, so the camera never leaves minX..maxX and
            // minY..maxY, even while catching up.
            newPos = new Vector3(Mathf.Clamp(newPos.x, minX, maxX), Mathf.Clamp(newPos.y, minY, maxY), newPos.z);
            transform.position = newPos;
        }
    }
}
