using UnityEngine;
using VelsaRel;

/// <summary>
/// Moves the enemy for a short random time, either advancing along its facing direction or, if the
/// player is horizontally too close, fleeing at a higher speed. EnterState picks the mode and the
/// duration, and Action counts down and moves each frame. CheckDecision ends the state when time
/// runs out or, when advancing, once the enemy is within stopRange. LeaveState resets the run
/// animation speed before handing over to nextState.
/// </summary>
public class StateMove : IState
{
    private EnemyController ownerController;

    private float moveDuration;

    [SerializeField] private float moveSpeed = 4f;
    [SerializeField] private float fleeSpeed = 7f;

    [SerializeField] private float minMoveTime = 0.25f;
    [SerializeField] private float maxMoveTime = 0.5f;

    [SerializeField] private float fleeTime = 2f;

    [SerializeField] private float stopRange = 2f;

    [SerializeField] private float rangeToFlee = 1f;

    private int currentMoveDir = 1; //dir = 1 => move to enemy's faceDirection / dir = -1 => move to behind enemy's faceDirection

    private int fleeDir = 1; //dir = 1 => move to right / dir = -1 => move to left

    private bool flee;

    public override void Action()
    {
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        moveDuration -= Time.deltaTime;
        if (flee)
        {
            Flee();
        }
        else
        {
            MoveForwardTarget();
        }
    }

    private void MoveForwardTarget()
    {
        // The horizontal sign of the facing direction picks the way, so the enemy advances where
        // it faces rather than straight at the target.
        ownerController.transform.Translate(ownerController.transform.right * FacingDirection.ToHorizontal(ownerController.facingDirection) * moveSpeed * Time.deltaTime);
        ownerController.anim.SetFloat("RunSpeed", 1f);
    }

    private void Flee()
    {
        ownerController.transform.Translate(ownerController.transform.right * fleeSpeed * Time.deltaTime * fleeDir);
        // The run animation plays faster while fleeing; with the defaults it is 7 / 4 = 1.75.
        ownerController.anim.SetFloat("RunSpeed", fleeSpeed / moveSpeed);
    }

    private void GetFleeDir()
    {
        // A third of the half map size serves as a margin. With a half size of 30, an enemy facing
        // LEFT gets -1 when its x is above 10 and 1 otherwise, and one facing RIGHT gets 1 when
        // its x is below -10 and -1 otherwise.
        if (ownerController.facingDirection == Direction.LEFT)
        {
            if (ownerController.transform.position.x > GameManager.Instance.GetHalfMapSize() / 3f)
            {
                fleeDir = -1;
            }
            else
            {
                fleeDir = 1;
            }
        }
        else
        {
            if (ownerController.transform.position.x < -GameManager.Instance.GetHalfMapSize() / 3f)
            {
                fleeDir = 1;
            }
            else
            {
                fleeDir = -1;
            }
        }
    }

    public override bool CheckDecision()
    {
        if (flee)
        {
            // Fleeing ignores stopRange because it starts inside rangeToFlee; with the defaults (1
            // vs 2) that is already within stopRange and would end the state at once.
            return moveDuration <= 0f;
        }
        return moveDuration <= 0f || DistanceHorizontal() < stopRange;
    }

    private float DistanceToTarget()
    {
        return Vector3.Distance(ownerController.transform.position, ownerController.target.transform.position);
    }

    private float DistanceHorizontal()
    {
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

        if (DistanceHorizontal() < rangeToFlee)
        {
            GetFleeDir();
            flee = true;
            // Flee time runs from twice maxMoveTime up to fleeTime, 1 to 2 s with the defaults,
            // while advancing lasts 0.25 to 0.5 s.
            moveDuration = Random.Range(maxMoveTime * 2f, fleeTime);
        }
        else
        {
            flee = false;
            moveDuration = Random.Range(minMoveTime, maxMoveTime);
        }
        // An advance that starts between rangeToFlee and stopRange, for example 1.5 units away
        // with the defaults, ends here without the Run trigger.
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        ownerController.anim.SetTrigger("Run");
    }

    public override void LeaveState()
    {
        // Resets the speed raised by Flee so the next run plays at its normal rate.
        ownerController.anim.SetFloat("RunSpeed", 1f);
        ownerController.SwitchState(nextState);
    }
}
