/*
 * Plays the Die animation and, once destroyTimer has counted down to zero, destroys the owner
 * instead of moving to another state.
 */
using UnityEngine;

public class StateDeath : IState
{
    private EnemyController ownerController;
    /// <summary>
    /// Seconds are counted in Action, so time passes only while the owner's Update runs this state.
    /// </summary>
    [SerializeField] private float destroyTimer = 2f;
    public override void Action()
    {
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        destroyTimer -= Time.deltaTime;
    }

    public override bool CheckDecision()
    {
        return destroyTimer <= 0f;
    }

    public override void EnterState(EnemyController owner)
    {
        ownerController = owner;
        ownerController.anim.SetTrigger("Die");
    }

    public override void LeaveState()
    {
        Destroy(ownerController.gameObject);
    }
}
