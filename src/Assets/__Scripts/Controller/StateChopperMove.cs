/*
 * Moves the enemy horizontally toward the player at moveSpeed until their x positions are closer
 * than stopRange, then hands over to nextState. Enemies that cannot move pass straight through.
 */
using UnityEngine;

public class StateChopperMove : IState
{
    private EnemyController ownerController;

    [SerializeField] private float moveSpeed = 4f;

    [SerializeField] private float stopRange = 2f;

    private int currentMoveDir = 1; //dir = 1 => move to right/ dir = -1 => move to left

    public override void Action()
    {
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        // The direction is recomputed every frame, so the enemy turns back if it overshoots.
        if (ownerController.transform.position.x < ownerController.target.transform.position.x)
        {
            currentMoveDir = 1;
        }
        else
        {
            currentMoveDir = -1;
        }
        ownerController.transform.Translate(ownerController.transform.right * moveSpeed * Time.deltaTime * currentMoveDir);
    }

    public override bool CheckDecision()
    {
        return DistanceHorizontal() < stopRange;
    }

    private float DistanceHorizontal()
    {
        // Only x is compared, so a difference in height never keeps it moving.
        return Mathf.Abs(ownerController.transform.position.x - ownerController.target.transform.position.x);
    }

    public override void EnterState(EnemyController owner)
    {
        ownerController = owner;

        if (!ownerController.canMove)
        {
            LeaveState();
            return;
        }
        // If the enemy is already within range on entry, it switches at once without the Run
        // trigger.
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        ownerController.anim.SetTrigger("Run");
    }

    public override void LeaveState()
    {
        ownerController.SwitchState(nextState);
    }
}
