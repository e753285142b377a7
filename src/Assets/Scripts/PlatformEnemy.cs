/*
 * Ground enemy that walks back and forth, reversing only when ChangeDirection is called. It hurts
 * the player on contact and gains speedIncrement while a player is inside a 25 by 5 box around it.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatedSprite))]
[RequireComponent(typeof(ObjectReturn))]
[RequireComponent(typeof(ReactiveTarget))]
public class PlatformEnemy : EnemyIA
{
    public float speedIncrement = 1f;
    private SpriteRenderer spr;

    private void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
        // This records originalSpeed, which RunIfPlayerNearby uses as the base speed every frame.
        PreserveParameters();

    }

    private void OnEnable()
    {
        target = null;
        origin = transform.position.x;
    }
    void Update()
    {
        if (isAlive)
        {
            // Movement uses local space along the current direction.
            transform.Translate(direction * Time.deltaTime * speed);
            RunIfPlayerNearby();
            FlipRenderer(direction, spr);
        }
    }
    public void ChangeDirection() //Cambia su direccion, debido a las plataformas que no tienen collider
    {
        direction = -direction;
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        PlayerCharacter player = other.gameObject.GetComponent<PlayerCharacter>();
        if (player != null) //Si choca con el player, le hace daño
        {
            player.Hurt(damage);
        }
    }

    public void RunIfPlayerNearby() //Aumenta su velocidad si el player esta cerca
    {
        Vector2 hitBoxSize = new Vector2(25f, 5f);
        LayerMask playerLayer = LayerMask.GetMask("Player");
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, hitBoxSize, 0, Vector2.zero, 0, playerLayer);
        // Speed is recomputed from originalSpeed every frame, so the boost never builds up; for
        // example, 3 + 1 gives 4 near the player and 3 again once the player leaves.
        if (hit.transform != null)
        {
            PlayerCharacter player = hit.transform.gameObject.GetComponent<PlayerCharacter>();
            if (player != null)
            {
                speed = originalSpeed + speedIncrement;
            }
        }
        else
        {
            speed = originalSpeed;
        }
    }
}
