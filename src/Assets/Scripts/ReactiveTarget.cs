/*
 * Takes hits for an enemy. The first time health reaches 0 or below, it plays the death clip,
 * restores the enemy's stats and aura, clears the player's effects, returns the enemy to its pool
 * and deactivates it, and declares a win if the enemy was the boss.
 */
using UnityEngine;
using System.Collections;

public class ReactiveTarget : MonoBehaviour
{
    private EnemyIA enemy;
    private AnimatedSprite anim;
    public int dieAnimationIndex = 0;
    private ObjectReturn or;
    private bool isDying = false;

    void Start()
    {
        enemy = GetComponent<EnemyIA>();
        anim = GetComponent<AnimatedSprite>();
        or = GetComponent<ObjectReturn>();
    }

    public void ReactToHit(float damage)
    {
        enemy.TakeDamage(damage);
        // isDying keeps hits that land during the death animation from starting a second Die
        // coroutine.
        if (enemy.health <= 0 && !isDying)
        {
            isDying = true;
            enemy.SetAlive(false);
            StartCoroutine(Die());
        }

    }



    //Corutina de muerte del enemigo
    IEnumerator Die()
    {
        anim.StartAnimation(dieAnimationIndex);
        yield return new WaitForSeconds(anim.GetClipDuration());
        // Alive state is restored before deactivation, so a reused instance acts at once.
        isDying = false;
        anim.StartAnimation(0);
        enemy.SetAlive(true);

        enemy.ResetEnemyState();
        FindAnyObjectByType<PlayerController>().RemoveEffects();
        AuraEffect aura = enemy.gameObject.GetComponent<AuraEffect>();
        if (aura != null)
        {
            aura.Active(false);
        }
        if (or != null)
        {
            or.DisableObject();
        }
        gameObject.SetActive(false);
        if (GetComponent<SummonerBoss>() && (!gameObject.activeSelf))
        {
            FindAnyObjectByType<GameModel>().PlayerHasWin();
        }
    }
    public bool EnemyIsDying()
    {
        return isDying;
    }
}
