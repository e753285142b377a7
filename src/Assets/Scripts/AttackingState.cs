using UnityEngine;
using System.Collections;

/// <summary>
/// Chase state for the boss. It steps toward the player and attacks in range, with one attack
/// running at a time.
/// </summary>
public class AttackingState : BossState //estado de acometida
{
    public PlayerCharacter player;
    public float stopDistance = 4f;
    public float attackDistance = 8f;
    private bool isAttacking;
    public override void Enter()
    {
        base.Enter();
        player = FindAnyObjectByType<PlayerCharacter>();
        // Runs every 0.01 s. The 0.01f step below matches this interval, so boss.speed acts as
        // units per second.
        InvokeRepeating("ChaseAndAttack", 0, 0.01f);
    }

    private void ChaseAndAttack()
    {
        if (player == null) return;
        float distance = Vector3.Distance(player.transform.position, boss.transform.position);
        // Between stopDistance (4) and attackDistance (8) the boss both keeps moving and can start
        // an attack.
        if (distance > stopDistance) // El jefe se acerca al jugador
        {
            Vector3 direction = (player.transform.position - boss.transform.position).normalized;
            boss.transform.position += direction * boss.speed * 0.01f;
            boss.FlipRenderer(direction, boss.GetSpriteRenderer());
        }
        if (distance < attackDistance && !isAttacking)
        {
            // Set before the coroutine starts so later ticks cannot stack attacks. It is cleared
            // only at the end of Attack or in OnDisable.
            isAttacking = true;
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack()
    {
        if (boss.GetComponent<ReactiveTarget>().EnemyIsDying()) { yield break; }
        // Damage is checked once, at the start of the animation. A player who enters the box later
        // in the swing is not hit.
        BossAttackHitbox(); //Agrandamos el hitbox
        anim.StartAnimation((int)AnimationState.attack); //Se setea la animacion de ataque
        yield return new WaitForSeconds(anim.GetClipDuration()); //Se espera a que termine la animacion de ataque
        boss.GetComponent<ReactiveTarget>().ReactToHit(1); // Se le baja la vida al boss
        anim.StartAnimation((int)AnimationState.wait); //Se setea la animacion de espera
        yield return new WaitForSeconds(1.5f); //Se esperan 1.5 segundos para que el boss no este spammeando ataques
        isAttacking = false;
    }

    void BossAttackHitbox()
    {
        Vector2 hitBoxSize = new Vector2(20f, 11f);
        LayerMask playerLayer = LayerMask.GetMask("Player");
        // A zero direction and zero distance make this an overlap test of a 20x11 box centered on
        // this component's transform.
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, hitBoxSize, 0, Vector2.zero, 0, playerLayer);
        if (hit.transform != null)
        {
            PlayerCharacter player = hit.transform.gameObject.GetComponent<PlayerCharacter>();
            if (player != null)
            {
                player.Hurt(boss.damage);
            }
        }
    }

    private void OnDisable()
    {
        isAttacking = false;
    }
}
