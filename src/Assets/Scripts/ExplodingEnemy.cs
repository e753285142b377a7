/*
 * Enemy that stands still in a patrol animation until a player enters a 30-unit circle, then
 * chases it in a straight line. Touching the player triggers an explosion that hurts a player
 * within explosionRadius, plays the explosion clip, then deactivates the enemy and returns it
 * through ObjectReturn. OnEnable resets health, state, target and the collider so a pooled
 * instance starts fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AnimatedSprite))]
[RequireComponent(typeof(ObjectReturn))]
[RequireComponent(typeof(ReactiveTarget))]
public class ExplodingEnemy : EnemyIA
{
    private AnimatedSprite anim;
    private State state;
    private SpriteRenderer spriteRenderer;
    private ObjectReturn or;
    public float explosionRadius = 5f;

    private enum State
    {
        patrol = 0,
        attack = 1,
    }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<AnimatedSprite>();
        or = GetComponent<ObjectReturn>();
        PreserveParameters();
        state = State.patrol;
    }
    private void OnEnable()
    {
        // maxHealth is filled by PreserveParameters in Awake, which runs before the first
        // OnEnable.
        health = maxHealth;
        state = State.patrol;
        target = null;
        origin = transform.position.x;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
    }
    void Update()
    {
        if (!isAlive) return;

        switch (state)
        {
            case State.patrol:
                // In patrol it does not move; it only plays animation 0 and scans for the player.
                anim.StartAnimation(0);
                RaycastHit2D hit = Physics2D.CircleCast(transform.position, 30, transform.up, 0, LayerMask.GetMask("Player")); //Raycast detecta al player, NO ejecuta ningun codigo
                if (hit.transform != null)
                {
                    GameObject playerObj = hit.transform.gameObject;
                    if (playerObj.GetComponent<PlayerCharacter>())
                    {
                        target = playerObj;
                        state = State.attack;
                    }
                }
                break;

            case State.attack:
                Chase(target);
                break;

        }
    }

    public void Chase(GameObject target)
    {
        Vector3 direction = CalculateDirection(target);
        transform.position += direction * speed * Time.deltaTime;
        FlipRenderer(direction, spriteRenderer);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<PlayerCharacter>() != null)
        {
            StartCoroutine(Explode());
        }
    }

    IEnumerator Explode()
    {
        // Damage is dealt at once; the circle collider is then disabled and is turned back on only
        // by OnEnable.
        ExplosionHitbox();
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        anim.StartAnimation(1);
        // Waiting for the length of the clip lets the explosion animation finish before the object
        // is hidden.
        yield return new WaitForSeconds(anim.GetClipDuration());
        gameObject.SetActive(false);
        or.DisableObject();
    }
    void ExplosionHitbox()
    {
        LayerMask playerLayer = LayerMask.GetMask("Player");
        // A zero-distance cast of explosionRadius works as an overlap test and hurts at most the
        // one player it reports.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, explosionRadius, Vector2.zero, 0, playerLayer);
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
