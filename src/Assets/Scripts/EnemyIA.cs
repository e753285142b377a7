/*
 * Shared base for enemies. It holds tunable stats, a snapshot of their starting values, and
 * helpers for patrolling, obstacle checks, facing and aiming. Subclasses call PreserveParameters
 * in Awake so that ResetEnemyState can restore health, speed and damage when a pooled enemy is
 * reused. As an aura receiver, ReceiveEffect multiplies damage once until RemoveEffects restores
 * it, and the isBuffed flag keeps repeated calls from stacking.
 */
using UnityEngine;

public abstract class EnemyIA : MonoBehaviour, AuraReceiver
{
    public float health = 10;
    public float speed = 3;
    public float damage = 2;
    public float obstacleRange = 3f;
    public float patrolRange = 4;
    public float chaseDistance = 16;
    // MIS VARIABLES 
    protected float maxHealth;
    protected float originalSpeed;
    protected float originalDamage;
    private bool isBuffed;

    protected Vector3 direction = Vector3.right;

    protected float origin;
    protected bool isAlive = true;
    protected GameObject target;

    public virtual void TakeDamage(float damage)
    {
        this.health -= damage;
    }
    public void SetAlive(bool alive)
    {
        this.isAlive = alive;
    }
    public virtual void PatrolArea(float origin)
    {
        // Outside origin ± patrolRange the enemy is snapped back to the nearer edge and its
        // direction is reversed; for example, origin 10, range 4 and x 14.3 give clampedX 14 and a
        // flipped direction.
        if (transform.position.x > origin + patrolRange || transform.position.x < origin - patrolRange)
        {
            float clampedX = origin + patrolRange * Mathf.Sign(transform.position.x - origin);
            transform.position = new Vector3(clampedX, transform.position.y, transform.position.z);
            direction = -direction;
        }
        else
        {
            transform.Translate(direction * Time.deltaTime * speed, Space.World);
        }

        // A zero-distance circle cast of radius 15 acts as an overlap check, and any player inside
        // it becomes the target that subclasses use to leave patrol.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, 15, transform.up, 0, LayerMask.GetMask("Player")); //Raycast detecta al player, NO ejecuta ningun codigo
        if (hit.transform != null)
        {
            GameObject playerObj = hit.transform.gameObject;
            if (playerObj.GetComponent<PlayerCharacter>())
            {
                target = playerObj;
            }
        }
    }

    public void ObjectDetection() //detectar obstaculos y patrullar 
    {
        LayerMask obstacleLayer = LayerMask.GetMask("Environment");
        Vector2 size = new Vector2(6f, 5f);
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, size, 0, Vector2.zero, 0, obstacleLayer);
        // An environment hit close by drops the target and re-centres the patrol on the current x.
        if (hit.transform != null && hit.distance < obstacleRange)
        {
            target = null;
            origin = transform.position.x;

        }
    }
    public void FlipRenderer(Vector3 direction, SpriteRenderer renderer)
    {
        // A zero x keeps the current facing, so purely vertical movement does not flip the sprite.
        if (direction.x != 0)
        {
            renderer.flipX = direction.x < 0;
        }
    }
    public Vector3 CalculateDirection(GameObject target)
    {
        Vector3 direction = target.transform.position - transform.position;
        return direction.normalized;
    }

    protected void PreserveParameters()
    {
        maxHealth = health;
        originalDamage = damage;
        originalSpeed = speed;
    }

    // IA que potencia el aura

    public void ReceiveEffect(float multiplier)
    {
        if (!isBuffed)
        {
            isBuffed = true;

            damage *= multiplier;
        }
    }

    public void RemoveEffects()
    {
        if (isBuffed)
        {
            isBuffed = false;
            damage = originalDamage;
        }
    }

    public void ResetEnemyState()
    {
        health = maxHealth;
        speed = originalSpeed;
        damage = originalDamage;

        RemoveEffects();
    }
    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
