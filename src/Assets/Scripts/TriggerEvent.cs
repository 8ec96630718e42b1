/*
 * Fires myEvent when a Player-tagged object collides, then turns the collider into a trigger so no
 * further collision events follow; EndAction fires endEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    [SerializeField]
    public UnityEvent myEvent;

    [Space]
    [Header("End Event")]
    [SerializeField]
    public UnityEvent endEvent;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            myEvent.Invoke();
            GetComponent<Collider2D>().isTrigger = true;
        }
    }

    public void EndAction()
    {
        endEvent.Invoke();
    }
}
