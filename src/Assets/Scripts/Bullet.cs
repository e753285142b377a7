/*
 * Pooled projectile that moves along the direction given by SetDirection. After 1.5 seconds, or on
 * touching anything that is not another bullet or an enemy, it hands itself back through
 * ObjectReturn and deactivates. A player it touches is hurt first.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour
{
    public float speed = 3;
    public int damage = 1;
    private Vector3 direction;
    private ObjectReturn or;


    void Start()
    {
        or = GetComponent<ObjectReturn>();
    }

    void Update()
    {
        // Translate works in local space by default, so the direction is applied relative to the
        // bullet's rotation.
        transform.Translate(direction * Time.deltaTime * speed);
    }
    void OnEnable()
    {
        StartCoroutine(DestroyAfterSeconds(1.5f));
    }

    void OnTriggerEnter2D(Collider2D other) //El parámetro other contiene información sobre el otro collider que toca a este script.
    {
        if ((other.gameObject != null) && (!other.gameObject.GetComponent<Bullet>()) && (!other.gameObject.GetComponent<EnemyIA>()))
        {
            PlayerCharacter player = other.gameObject.GetComponent<PlayerCharacter>();
            if (player != null)
            {
                player.Hurt(damage);
            }
            or.DisableObject();
            gameObject.SetActive(false);
        }
    }

    IEnumerator DestroyAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        or.DisableObject();
        gameObject.SetActive(false);
    }

    public void SetDirection(Vector3 dir)
    {
        direction = dir;
    }

    void OnDisable()
    {
        // Stopping the timeout here keeps a bullet that was disabled by a hit from carrying an old
        // timer into its next use.
        StopAllCoroutines();
    }
}
