/*
 * Opens the door by firing the Open trigger on its Animator.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    [SerializeField] private Animator anim;

    public void Open()
    {
        anim.SetTrigger("Open");
    }
}
