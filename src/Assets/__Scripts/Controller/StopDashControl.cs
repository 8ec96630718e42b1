/*
 * Finds the first DashController in the scene and calls its StopDash.
 */
using UnityEngine;

public class StopDashControl : MonoBehaviour
{
    public void StopDashing()
    {
        DashController player = FindObjectOfType<DashController>();
        player.StopDash();
    }
}
