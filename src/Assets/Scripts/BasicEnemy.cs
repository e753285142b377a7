/*
 * Runs a two-state melee enemy: it patrols around its origin x until a target is set, then chases
 * horizontally at twice its speed. Within attackDistance it starts one attack coroutine, which
 * plays the attack animation, waits its length, then damages the player through a box check and
 * goes back to patrol. OnEnable restores health, state and flags so the object starts fresh each
 * time it is re-enabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AnimatedSprite))]
[RequireComponent(typeof(ObjectReturn))]
[RequireComponent(typeof(ReactiveTarget))]
public class BasicEnemy : EnemyIA
{
    private SpriteRenderer spriteRenderer;
    private AnimatedSprite anim;
    private State state;

    public float attackDistance = 5;

    private bool isAttacking;

    private enum State
    {
        patrol = 0,
        attack = 1,
    }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<AnimatedSprite>();
        origin = transform.position.x;
        state = State.patrol;
        PreserveParameters();
    }

    private void OnEnable()
    {
        health = maxHealth;
        state = State.patrol;
        target = null;
        isAttacking = false;
        // Patrol re-centres on wherever the enemy is when it is enabled.
        origin = transform.position.x;
    }

    void Update()
    {
        if (!isAlive) return;

        switch (state)
        {
            case State.patrol:
                PatrolArea(origin);
                if (target != null) state = State.attack;
                break;
            case State.attack:
                Chase(target);
                ObjectDetection();
                if (target == null) state = State.patrol;
                break;
        }
    }

    private void Chase(GameObject target)
    {
        Vector3 direction = CalculateDirection(target);
        // Only the x component is kept, so movement is horizontal; the remaining vector is not
        // rescaled.
        direction.y = 0;
        transform.position += direction * (speed * 2) * Time.deltaTime;
        FlipRenderer(direction, spriteRenderer);
        float distance = Vector3.Distance(target.transform.position, transform.position);
        // Giving up clears the target and re-anchors the patrol at the current x, so the enemy
        // does not walk back to its old origin.
        if (distance > chaseDistance)
        {
            this.target = null;
            origin = transform.position.x;
        }
        else if (distance < attackDistance && !isAttacking) //Si llega a cierta distancia, el enemigo ataca
        {
            // The flag is set before the coroutine starts so later frames in range cannot start a
            // second attack while one is running.
            isAttacking = true;
            StartCoroutine(Attack(target));
        }
    }

    IEnumerator Attack(GameObject target)
    {
        if (state != State.attack || target == null || GetComponent<ReactiveTarget>().EnemyIsDying()) // Si el enemigo ya estaba muerto antes de la corutina, NO agarra al player
        {
            // Resetting here is required; otherwise isAttacking stays true and this enemy never
            // attacks again.
            isAttacking = false;
            yield break;
        }
        anim.StartAnimation(1);
        yield return new WaitForSeconds(anim.GetClipDuration());
        // Damage is checked only after the animation, so a player who leaves the box during the
        // wind-up is not hit.
        AttackHitbox();
        anim.StartAnimation(0);
        isAttacking = false;
        // The target is kept, so the next patrol frame sees it and switches straight back to
        // attack.
        state = State.patrol;
    }
    void AttackHitbox()
    {
        Vector2 hitBoxSize = new Vector2(8f, 4f);
        LayerMask playerLayer = LayerMask.GetMask("Player");
        // Zero direction and distance make this an overlap test of an 8 by 4 box centred on the
        // enemy, limited to the Player layer and returning a single hit.
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, hitBoxSize, 0, Vector2.zero, 0, playerLayer);
        if (hit.transform != null)
        {
            PlayerCharacter player = hit.transform.gameObject.GetComponent<PlayerCharacter>();
            if (player != null)
            {
                player.Hurt(damage);
            }
        }
    }
}
