/*
 * Bobs the platform vertically on a sine wave around its start position, offset by a phase that
 * PlatformManager sets, until the player touches it. After a delay it stops bobbing and falls as a
 * dynamic body. OnEnable resets the flags, body type and rotation and takes the current position
 * as the new center, so a pooled platform can be reused.
 */
using System.Collections;
using UnityEngine;

public class VerticalPlatforms : MonoBehaviour
{
    [Header("Movimento verticale")]
    public float moveDistance = 4f;
    public float moveSpeed = 2f;
    private float phaseShift = 0f;

    [Header("Crollo")]
    public float fallDelay = 0.5f;
    public float fallGravityScale = 3f;

    private Vector3 startPos;
    private Rigidbody2D rb;
    private bool triggered = false;
    private bool isFalling = false;

    void Awake()
    {
        startPos = transform.position;
        rb = GetComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
    }

    void Update()
    {
        if (!isFalling)
        {
            // Example: moveDistance 4 keeps y between -4 and 4, and moveSpeed 2 gives one full
            // cycle every 2π/2, about 3.14 seconds.
            float y = Mathf.Sin(Time.time * moveSpeed + phaseShift) * moveDistance;
            transform.position = startPos + new Vector3(0f, y, 0f);
        }
    }

    /// <summary>
    /// imposta lo sfasamento del movimento verticale della piattaforma
    /// </summary>
    /// <param name="value"></param>
    public void SetPhaseShift(float value)
    {
        phaseShift = value;
    }

    void OnEnable()
    {
        triggered = false;
        isFalling = false;
        rb.bodyType = RigidbodyType2D.Kinematic;
        // reset posizione di partenza e rotazione
        startPos = transform.position;
        rb.rotation = 0f;
        transform.rotation = Quaternion.identity;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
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

    /// <summary>
    /// avvia l'effetto crollo delle piattaforme
    /// </summary>
    /// <returns></returns>
    IEnumerator FallRoutine()
    {
        yield return new WaitForSeconds(fallDelay);

        // isFalling must be set so that Update stops overwriting the position while gravity acts.
        isFalling = true;
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.gravityScale = fallGravityScale;
    }
}
