/*
 * Runs a ranged enemy with an aura: it patrols around its origin x and, once a target is set,
 * walks toward it at base speed while firing one reused bullet with a two-second cooldown. The
 * aura and casting animation switch on only on frames where a shot is already cooling down, and
 * switch off when the enemy returns to patrol. isShooting and isCastingSpell are shared between
 * Update, Attack and Shoot, and OnEnable resets them.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AuraEffect))]
[RequireComponent(typeof(ObjectReturn))]
[RequireComponent(typeof(ReactiveTarget))]
public class GolemEnemy : EnemyIA
{
    [SerializeField] private GameObject bulletPrefab;
    private GameObject bullet;
    private SpriteRenderer spriteRenderer;
    private AnimatedSprite anim;
    private State state;

    private AuraEffect aura;

    private enum State
    {
        patrol = 0,
        attack = 1,
    }

    private void Awake()
    {
        origin = transform.position.x;
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<AnimatedSprite>();
        aura = GetComponent<AuraEffect>();
        // The aura starts off and is turned on only from Attack.
        aura.Active(false);

        // A single bullet is created once and reused; a shot is skipped while it is still active.
        bullet = Instantiate(bulletPrefab);
        bullet.SetActive(false);
        PreserveParameters();
        state = State.patrol;
    }
    private void OnEnable()
    {
        state = State.patrol;
        target = null;
        // Deactivation stops running coroutines, so a Shoot cut short would otherwise leave
        // isShooting stuck at true.
        isShooting = false;
        isCastingSpell = false;
        origin = transform.position.x;
    }
    void Update()
    {
        if (!isAlive) return;

        switch (state)
        {
            case State.patrol:
                PatrolArea(origin);
                if (isCastingSpell) //Se detuvo el aura
                {
                    aura.Active(false);
                    anim.StartAnimation(0);
                    isCastingSpell = false;
                }
                if (target != null) state = State.attack;
                break;
            case State.attack:
                Attack(target);
                ObjectDetection();
                if (target == null) state = State.patrol;
                break;
        }
    }
    bool isShooting = false;
    bool isCastingSpell = false;
    public void Attack(GameObject target)
    {
        if (target == null) return;
        Vector3 direction = CalculateDirection(target);
        direction.y = 0;
        transform.position += direction * speed * Time.deltaTime;
        FlipRenderer(direction, spriteRenderer);
        float distance = Vector3.Distance(target.transform.position, transform.position);
        // Leaving range clears the target; Update returns to patrol if the target is still null
        // after ObjectDetection.
        if (distance > chaseDistance)
        {
            origin = transform.position.x;
            this.target = null;
            isShooting = false;
            return;
        }
        // Starting a shot returns early, so the aura branch below runs only while a previous
        // shot's cooldown is active.
        if (distance < chaseDistance && !isShooting)
        {
            isShooting = true;
            StartCoroutine(Shoot());
            return;
        }
        if (!isCastingSpell)
        {
            isCastingSpell = true;
            aura.Active(true);
            anim.StartAnimation(1);
        }


    }

    IEnumerator Shoot()
    {
        if (GetComponent<ReactiveTarget>().EnemyIsDying()) { yield break; }
        // Aims at the field target, not the argument Attack received.
        Vector3 direction = CalculateDirection(target);
        if (!bullet.activeSelf && bullet != null) //Si el objeto existe, lo configura y activa
        {
            bullet.GetComponent<Bullet>().SetDirection(direction);
            // The offset goes through TransformPoint, so it is scaled and rotated by this
            // transform before placing the bullet.
            bullet.transform.position = transform.TransformPoint(direction * 0.2f);
            bullet.transform.rotation = transform.rotation;
            bullet.SetActive(true);
        }
        // Two-second cooldown before Attack may start another shot.
        yield return new WaitForSeconds(2);
        isShooting = false;
    }
}
