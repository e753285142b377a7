/*
 * Shows a translucent copy of one platform prefab with its collider and physics off and lets the
 * player turn it with Q and E. On Enter it makes that same instance the real platform by restoring
 * color, collider and physics. StartPlacement fills the cached references, and ConfirmPlacement
 * restores them and then clears them.
 */
using UnityEngine;

public class PlatformRotator : MonoBehaviour
{
    [Header("Prefab e spawn")]
    public GameObject platformPrefab;
    public Transform spawnPoint;
    [Header("Preview")]
    public Color previewColor = new Color(1f, 1f, 1f, 0.45f);
    public float rotationSpeed = 90f;
    /// <summary>
    /// Starting Z tilt in degrees for each new preview.
    /// </summary>
    public float initialRotationZ = 90f;

    private GameObject previewPlatform;
    private GameObject placedPlatform;
    private bool isPlacing = false;
    // appoggi per ripristinare lo stato del preview riutilizzabili
    private SpriteRenderer sr;
    /// <summary>
    /// Sprite color from before the preview tint, written back on confirm.
    /// </summary>
    private Color originalColor;
    private Collider2D cachedCollider;
    private Rigidbody2D cachedRigidbody;

    void Start()
    {
        StartPlacement();
    }

    public void StartPlacement()
    {
        // Pulisce il preview precedente se esiste
        if (previewPlatform != null)
        {
            // Only one preview exists at a time; a repeated call discards the unconfirmed one.
            Destroy(previewPlatform);
        }

        previewPlatform = Instantiate(platformPrefab, spawnPoint.position, Quaternion.Euler(0f, 0f, initialRotationZ));
        isPlacing = true;   
        // Prepara il preview: salva colore originale e aggiungi trasparenza
        sr = previewPlatform.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            originalColor = sr.color;
            sr.color = previewColor;
        }
        cachedCollider = previewPlatform.GetComponent<Collider2D>();
        if (cachedCollider != null)
        {
            cachedCollider.enabled = false;
        }
        cachedRigidbody = previewPlatform.GetComponent<Rigidbody2D>();
        if (cachedRigidbody != null)
        {
            cachedRigidbody.simulated = false;
        }
    }

    void Update()
    {
        if (!isPlacing || previewPlatform == null)
        {
            return;
        }

        // Controllo della rotazione
        float rotationInput = 0f;
        if (Input.GetKey(KeyCode.Q))
        {
            rotationInput = 1f; // ruota in senso antiorario
        }
        // E is checked after Q, so holding both turns the preview clockwise.
        if (Input.GetKey(KeyCode.E))
        {
            rotationInput = -1f; // ruota in senso orario
        }
        if (rotationInput != 0f)
        {
            // Example: 90 degrees per second over a 0.02 s frame turns the preview 1.8 degrees.
            float rotationAmount = rotationInput * rotationSpeed * Time.deltaTime;
            previewPlatform.transform.Rotate(0f, 0f, rotationAmount);
        }
        //confermare la posizione (ripristinare lo stato al termine del preview)
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ConfirmPlacement();
        }
    }

    private void ConfirmPlacement()
    {
        if (previewPlatform == null)
        {
            return;
        }
        if (sr != null)
        {
            sr.color = originalColor;
        }
        if (cachedCollider != null)
        {
            cachedCollider.enabled = true;
        }
        if (cachedRigidbody != null)
        {
            cachedRigidbody.simulated = true;
        }
        // The preview instance itself becomes the placed platform, so nothing new is instantiated.
        placedPlatform = previewPlatform;
        previewPlatform = null;
        sr = null;
        cachedCollider = null;
        cachedRigidbody = null;
        isPlacing = false;
    }

    /// <summary>
    /// Removes only the confirmed platform; an active preview and isPlacing are left as they are.
    /// </summary>
    public void ResetPlacedPlatform()
    {
        if (placedPlatform != null)
        {
            Destroy(placedPlatform);
            placedPlatform = null;
        }
    }
}
