/*
 * Plays the skill animation, waits its length, heals the boss by totalHeal, then raises damage and
 * speed of every EnemyIA in the scene before leaving the state.
 */
using System.Collections;
using UnityEngine;

public class RegeneratingState : BossState // estado de sanacion  
{
    public float totalHeal = 5;
    public float speedIncrement = 3;
    public float damageIncrement = 3;
    public override void Enter()
    {
        base.Enter();
        StartCoroutine(Regenerate());
    }

    IEnumerator Regenerate()
    {
        if (boss.GetComponent<ReactiveTarget>().EnemyIsDying()) { yield break; }
        anim.StartAnimation((int)AnimationState.skill);
        yield return new WaitForSeconds(anim.GetClipDuration());
        boss.health += totalHeal;

        // Inactive objects are included, so currently disabled enemies are strengthened too and
        // keep it when enabled.
        EnemyIA[] enemies = FindObjectsByType<EnemyIA>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        foreach (EnemyIA enemy in enemies)
        {
            enemy.damage += damageIncrement;
            enemy.speed += speedIncrement;
        }
        Exit();
    }

}
