/*
 * Keeps the platform static until the player first collides with it, then after fallDelay seconds
 * makes it dynamic so gravity pulls it down. Re-enabling the object makes it static and level
 * again and rearms it.
 */
using System.Collections;
using UnityEngine;

public class FallingPlatform : MonoBehaviour
{
    public float fallDelay = 0.3f;
    public float fallGravityScale = 1f;
    private Rigidbody2D rb;
    private bool triggered;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        triggered = false;
        rb.bodyType = RigidbodyType2D.Static;
        rb.rotation = 0f; //ripristino rotazione piattaforma
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // The triggered flag stops later contacts from starting a second fall coroutine.
        if (triggered)
        {
            return;
        }
        if (collision.collider.CompareTag("Player"))
        {
            triggered = true;
            StartCoroutine(FallRoutine());
        }
    }

    //crea l'effetto caduta rendendo il Rigidbody dinamico dopo il ritardo
    IEnumerator FallRoutine()
    {
        yield return new WaitForSeconds(fallDelay);
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.gravityScale = fallGravityScale;
    }
}
