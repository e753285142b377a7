/*
 * Flying enemy that patrols horizontally through the base PatrolArea until it finds a player, then
 * hovers about 7 units from it and fires a three-bullet fan every 1.5 seconds. It returns to
 * patrol when it loses the target, either because the target moved past chaseDistance or because
 * ObjectDetection found environment nearby. After every update its height is clamped between
 * minFlightHeigth and maxFlightHeigth.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatedSprite))]
[RequireComponent(typeof(ObjectReturn))]
[RequireComponent(typeof(ReactiveTarget))]

public class FlyingEnemy : EnemyIA
{
    ObjectPool bulletPool;
    private float timer = 1.5f;
    private SpriteRenderer spriteRenderer;
    State state;
    public float maxFlightHeigth = 8f;
    public float minFlightHeigth = 2f;

    private enum State
    {
        patrol = 0,
        attack = 1,
    }

    private void Awake()
    {
        origin = transform.position.x;
        spriteRenderer = GetComponent<SpriteRenderer>();
        bulletPool = GetComponent<ObjectPool>();
        state = State.patrol;
        PreserveParameters();
    }

    private void OnEnable()
    {
        state = State.patrol;
        target = null;
        origin = transform.position.x;
        // Starting the timer at 1.5 makes the first shot fire on the first attack frame.
        timer = 1.5f;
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
                timer += Time.deltaTime;
                if (timer >= 1.5f) //Los disparos los lanza cada 1.5 segundos
                {
                    Attack(target);
                    timer = 0;
                }
                MantainDistanceFrom(target);
                ObjectDetection();
                if (target == null) state = State.patrol;
                break;
        }
        Vector3 position = transform.position;
        position.y = Mathf.Clamp(position.y, minFlightHeigth, maxFlightHeigth);
        transform.position = position;

    }

    public void Attack(GameObject target) //Ataca con un abanico de 3 proyectiles
    {
        float angleDiff = 35f;
        Vector3 centralDirection = CalculateDirection(target);

        // The fan is the aim direction plus two copies rotated 35 degrees each way about the z
        // axis.
        Vector3[] directions = {
            centralDirection,
            Quaternion.AngleAxis(angleDiff, Vector3.forward) * centralDirection,
            Quaternion.AngleAxis(-angleDiff, Vector3.forward) * centralDirection,
        };

        for (int i = 0; i < bulletPool.size; i++)
        {
            GameObject bullet = bulletPool.pull();
            Bullet bulletComp = bullet.GetComponent<Bullet>();
            ObjectReturn orBullet = bulletComp.GetComponent<ObjectReturn>();
            // Each bullet's ObjectReturn is pointed at this enemy's pool before the bullet is
            // launched.
            orBullet.SetPool(bulletPool);
            bulletComp.SetDirection(directions[i]);
            // Bullets spawn 0.2 units along their direction in this enemy's local space and are
            // then activated, which starts their lifetime timer.
            bullet.transform.position = transform.TransformPoint(directions[i] * 0.2f);
            bullet.transform.rotation = transform.rotation;
            bullet.SetActive(true);
        }
    }

    private void MantainDistanceFrom(GameObject target) //Se mantiene a una distancia de aproximadamente 7 del objetivo
    {
        float distance = Vector2.Distance(transform.position, target.transform.position);
        float distanceDesired = 7;
        float error = 0.7f;
        Vector3 direction = CalculateDirection(target);

        // With a target distance of 7 and a tolerance of 0.7, it closes in beyond 7.7, backs off
        // under 6.3 and holds still in between.
        if (distance > (distanceDesired + error))
        {
            transform.position += direction * Time.deltaTime * speed;
        }
        if (distance < (distanceDesired - error))
        {
            transform.position -= direction * Time.deltaTime * speed;
        }
        if (distance > chaseDistance) //Si el target se aleja, lo pierde
        {
            this.target = null;
            origin = transform.position.x;
        }

        // The direction is negated before flipping, so the facing is the mirror of how the other
        // enemies use FlipRenderer.
        FlipRenderer(-direction, spriteRenderer);
    }
}
