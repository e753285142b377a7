/*
 * Timed boss state: Enter enables it and schedules Exit after duration seconds, Exit disables it
 * and enters nextState so states chain, and Break stops it without passing control on.
 */
using UnityEngine;

public class BossState : MonoBehaviour
{
    public SummonerBoss boss;
    public BossState nextState;
    public float duration = 10f;
    protected AnimatedSprite anim;

    public enum AnimationState
    {
        wait = 0,
        attack = 1,
        summon = 2,
        skill = 3,
    }

    private void Awake()
    {
        boss = GetComponent<SummonerBoss>();
        anim = GetComponent<AnimatedSprite>();
    }

    public virtual void Enter()
    {
        enabled = true;
        // Clearing pending coroutines and invokes first restarts the timer of a state that is
        // entered again.
        StopAllCoroutines();
        CancelInvoke();
        Invoke("Exit", duration);
    }

    public virtual void Exit()
    {
        enabled = false;
        StopAllCoroutines();
        CancelInvoke();
        if (nextState != null)
        {
            nextState.Enter();
        }
    }

    public virtual void Break()
    {
        enabled = false;
        StopAllCoroutines();
        CancelInvoke();
    }
}
