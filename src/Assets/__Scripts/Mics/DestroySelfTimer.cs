/*
 * Destroys its GameObject timer seconds after Start.
 */
using UnityEngine;

public class DestroySelfTimer : MonoBehaviour
{
    [SerializeField]
    private float timer;
    private void Start()
    {
        Destroy(gameObject, timer);
    }

}
