/*
 * Records the object's starting position and rotation in Awake and puts it back there on
 * ResetBlock, also zeroing the body's linear and angular velocity.
 */
using UnityEngine;

public class BlockReset : MonoBehaviour
{
    private Vector3 initialPosition;
    private Quaternion initialRotation;
    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        initialPosition = transform.position;
        initialRotation = transform.rotation;
    }

    public void ResetBlock()
    {
        transform.position = initialPosition;
        transform.rotation = initialRotation;
        rb.linearVelocity = Vector2.zero;
        rb.angularVelocity = 0f;
    }
}
