/*
 * Waits a random delay of up to the weapon's maxTimeWaitForAttack, asks the weapon to attack once,
 * then stays long enough for the whole burst before switching to nextState.
 */
using UnityEngine;

public class StateAttack : IState
{
    private EnemyController ownerController;

    private float waitForReturnIdle;

    [SerializeField] private bool setIdleWhenEnterState = true;

    public override void Action()
    {
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        waitForReturnIdle -= Time.deltaTime;
    }

    public override bool CheckDecision()
    {
        // The timer starts at the attack delay and counts down past zero. With attackSpeed 0.5,
        // bulletAmount 3 and a 0.6 s delay, the threshold is -1.7, so the state ends 0.6 + 1.7 =
        // 2.3 s after entering.
        return waitForReturnIdle <= -1f * ownerController.currentWeapon.attackSpeed * ownerController.currentWeapon.bulletAmount - 0.2f;
    }

    public override void EnterState(EnemyController owner)
    {
        if (!owner.IsAlive)
        {
            return;
        }
        ownerController = owner;

        if (setIdleWhenEnterState)
        {
            ownerController.anim.SetTrigger("Idle");
        }
        waitForReturnIdle = Random.Range(0f, ownerController.currentWeapon.maxTimeWaitForAttack);
        // Attack is scheduled with Invoke, so it still fires while the enemy is off screen and
        // Action is not counting down.
        Invoke("Attack", waitForReturnIdle);
    }

    private void Attack()
    {
        if (!ownerController.IsAlive)
        {
            return;
        }
        ownerController.currentWeapon.Attack();
    }

    public override void LeaveState()
    {
        ownerController.SwitchState(nextState);
    }
}
