/*
 * Base for enemy states: EnterState starts a state, Action runs each frame, LeaveState hands off,
 * and nextState names the successor.
 */
using UnityEngine;

[System.Serializable]
public abstract class IState : MonoBehaviour
{
    public IState nextState;
    public virtual bool CheckDecision()
    {
        return false;
    }
    public virtual void Action()
    {

    }
    public virtual void EnterState(EnemyController owner)
    {
    
    }
    public virtual void LeaveState()
    {

    }
}
