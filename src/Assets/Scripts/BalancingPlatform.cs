using UnityEngine;

public class BalancingPlatform : MonoBehaviour
{
    [Header("Fisica")]
    public float torqueFactor = 3f;       // quanto spinge rispetto al peso
    public float maxAngle = 35f;          // angolo massimo di inclinazione

    private Rigidbody2D rb;
    private float gravityMagnitude;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        gravityMagnitude = -Physics2D.gravity.y; // es: -(-9.81) = 9.81
    }

    private void FixedUpdate()
    {
        ClampAngle(); //con angolo oltre la soglia, lo stabilizza (piattaforma non ribalta)
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        //se la collisione non è col player non faccio nulla
        if (!collision.gameObject.CompareTag("Player"))
        {
            return;
        }
        //prendo il rigidbody del player
        Rigidbody2D playerRb = collision.rigidbody;
        if (playerRb == null)
        {
            return;
        }
        // offset orizzontale tra il player e il giunto dela piattaforma bilanciata
        float offsetX = playerRb.position.x - rb.position.x;
        // forza verticale esercitata dal player
        float forceY = playerRb.mass * gravityMagnitude;
        // Coppia torcente: distanza × forza × fattore
        float torque = -offsetX * forceY * torqueFactor;
        //applico la coppia torcente
        rb.AddTorque(torque);
    }

    /// <summary>
    /// limito l'angolo della piattaforma (evito il ribaltamento)
    /// </summary>
    private void ClampAngle()
    {
        // normalizzo angolo tra -180 e 180
        float angle = rb.rotation;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        float clamped = Mathf.Clamp(angle, -maxAngle, maxAngle);
        if (Mathf.Abs(clamped - angle) > 0.01f)
        {
            rb.SetRotation(clamped);
            rb.angularVelocity = 0f;
        }
    }

    /// <summary>
    /// riporta la rotazione a 0
    /// </summary>
    public void ResetRotation()
    {
        rb.SetRotation(0f);
    }
}
