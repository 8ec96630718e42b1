/*
 * Moves this object between the Tower and Ground layers every frame, based on how the player moves
 * vertically and where it is relative to checkPos.
 */
using UnityEngine;

public class TowerController : MonoBehaviour
{
    private Rigidbody2D playerRig;
    /// <summary>
    /// Found once with FindObjectOfType and cached, so later frames skip the search.
    /// </summary>
    private Rigidbody2D PlayerRig
    {
        get
        {
            if(playerRig == null)
            {
                playerRig = FindObjectOfType<PlayerController>().gameObject.GetComponent<Rigidbody2D>();
            }
            return playerRig;
        }
    }
    private Transform player;
    private Transform Player
    {
        get
        {
            if(player == null)
            {
                player = FindObjectOfType<PlayerController>().transform;
            }
            return player;
        }
    }
    [SerializeField] Transform checkPos;
  
    // Update is called once per frame
    void Update()
    {
        // Tower while the player rises or is below checkPos; Ground only when it is falling or
        // still and at or above checkPos.
        if(PlayerRig.velocity.y > 0 || checkPos.position.y > Player.position.y)
        {
            gameObject.layer = LayerMask.NameToLayer("Tower");
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Ground");
        } 
    }
}
