/*
 * Plays Idle for a random time between minIdleDuration and maxIdleDuration, then switches to
 * nextState.
 */
using UnityEngine;

public class StateIdle : IState
{
    private EnemyController ownerController;

    private float idleDuration;

    [SerializeField] private float minIdleDuration = 0.2f;
    [SerializeField] private float maxIdleDuration = 3f;

    public override void Action()
    {
        if (CheckDecision())
        {
            LeaveState();
            return;
        }
        idleDuration -= Time.deltaTime;
    }

    public override bool CheckDecision()
    {
        return idleDuration <= 0f;
    }

    public override void EnterState(EnemyController owner)
    {
        ownerController = owner;
        ownerController.anim.SetTrigger("Idle");
        // With the default values the wait is 0.2 to 3 s; the countdown runs only while the enemy
        // is on screen and the game is unpaused.
        idleDuration = Random.Range(minIdleDuration, maxIdleDuration);
    }

    public override void LeaveState()
    {
        ownerController.SwitchState(nextState);
    }
}
