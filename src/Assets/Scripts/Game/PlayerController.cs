/*
 * Moves the player left and right, runs a variable-height jump with coyote time, a jump buffer and
 * one air jump, a dash, sprite facing and a speed debuff. Update reads input every frame, moves
 * the transform, refreshes the ground and timer counters, fires jump impulses and swaps the
 * gravity scale between rising and falling values. FixedUpdate pushes down when the jump key is
 * released early. Dash runs as a coroutine that turns off gravity, then restores it and re-enables
 * itself after a cooldown. isGrounded also sets animator bools, so calling it changes the
 * animation state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour, AuraReceiver
{
    /// <summary>
    /// ////////////////////////////////////////////////////////////// movement
    /// </summary>
    public float speed = 5; // walk speed

    private Rigidbody2D body;

    // { jump - better floaty sensation }
    private float jumpForce;

    public float jumpHeight = 5;

    public float gravityMagnitude = 5;
    public float fallGravityMagnitude = 10;

    public float standardJumpForce;

    private bool jumping;

    public float buttonPressWindow = 0.5f;
    private float buttonPressTime = 0f;

    private bool jumpCancelled = false;

    public Vector2 boxSize;
    public float castDistance;

    public LayerMask groundLayer;
    public float smoothForce = 100;

    // jump logic
    private int nJump = 1;

    private float coyoteCounter;
    public float coyoteTime = 0.1f;

    private float jumpBufferCounter;
    public float jumpBufferTime = 0.1f;

    // x movement input for left/right
    public float direction { get; private set; }

    // { dash }
    public float dashForce = 10f;
    private bool dashAvailable = true;
    public float dashingTime = 0.5f;
    public float dashCooldown = 1f;
    private bool isDashing;

    [SerializeField]
    private TrailRenderer trail;

    private void Start()
    {
        body = GetComponent<Rigidbody2D>();
        body.gravityScale = gravityMagnitude;

        originalSpeed = speed; // for effects
    }

    private void Update()
    {
        // movement
        direction = Input.GetAxis("Horizontal");
        // Moves the transform directly instead of setting body velocity, so horizontal motion
        // bypasses the rigidbody; GetAxis returns a smoothed value between -1 and 1.
        transform.Translate(direction * speed * Time.deltaTime, 0, 0); // moving horizontal

        Flip(direction); // see Flip() function below

        #region animation

        if (direction != 0) // moving horizontal key pressed
        {
            animator.SetBool("isRunning", true);
        }
        else // moving horizontal key not pressed
        {
            animator.SetBool("isRunning", false);
        }

        #endregion

        #region jump

        if (isGrounded())
            coyoteCounter = coyoteTime;
        else
            coyoteCounter -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Space))
            jumpBufferCounter = jumpBufferTime;
        else
            jumpBufferCounter -= Time.deltaTime;

        // Jumps if Space was pressed within the last jumpBufferTime seconds and the player touched
        // ground within the last coyoteTime seconds, so a press slightly early or slightly after
        // leaving a ledge still counts.
        if (jumpBufferCounter >= 0 && coyoteCounter >= 0 && !isDashing)
        {
            body.gravityScale = gravityMagnitude; // rising gravity again
            // Impulse for reaching jumpHeight, from v = sqrt(-2 g h) times mass; with height 5,
            // gravity -9.81, scale 5 and mass 1: sqrt(5 * -49.05 * -2) ≈ 22.15.
            jumpForce = Mathf.Sqrt(jumpHeight * (Physics2D.gravity.y * body.gravityScale) * -2) * body.mass;

            body.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);

            jumping = true;
            jumpCancelled = false;

            nJump = 1;
            jumpBufferCounter = 0f;

            animator.SetBool("isJumping", true);
            animator.SetBool("isGrounded", false);
        }

        // double jump logic
        if (Input.GetKeyDown(KeyCode.Space) && nJump == 1 && coyoteCounter < 0 && !isDashing) // only once while in the air
        {
            // nJump is only set back to 1 by a ground jump, so at most one air jump happens
            // between ground jumps.
            nJump = 0;

            body.gravityScale = gravityMagnitude; // rising gravity again
            // Sets vertical velocity instead of adding force, so the air jump reaches the same
            // speed whatever the current fall speed is.
            body.linearVelocity = new Vector2(body.linearVelocity.x, standardJumpForce);

            animator.SetBool("isFalling", false);
            animator.SetBool("isDoubleJumping", true);
        }

        // holding jump increases jump duration, releasing the button cancels the jump
        if (jumping)
        {
            // Keeps the coyote counter at zero while the jump is held, so it only goes negative
            // once jumping has ended.
            coyoteCounter = 0;

            buttonPressTime += Time.deltaTime;
            if (Input.GetKeyUp(KeyCode.Space))
                jumpCancelled = true;

            // The held phase ends after buttonPressWindow seconds; buttonPressTime is reset only
            // when falling starts.
            if (buttonPressTime > buttonPressWindow)
            {
                jumping = false;

                animator.SetBool("isJumping", false);
                animator.SetBool("isDoubleJumping", false);

                animator.SetBool("isFalling", true);
            }
        }

        // falling gravity, execute when rb2d is going down
        if (body.linearVelocity.y < 0)
        {
            // Falling uses a stronger gravity scale (10 against 5 by default), which makes the
            // descent faster than the rise.
            body.gravityScale = fallGravityMagnitude;

            // stop jumping height
            jumping = false;
            buttonPressTime = 0f;

            animator.SetBool("isJumping", false);
            animator.SetBool("isDoubleJumping", false);

            animator.SetBool("isFalling", true);
        }

        #endregion

        #region dash

        if (Input.GetMouseButtonDown(1) && dashAvailable) // (mouse 1)
        {
            StartCoroutine(Dash());
        }

        #endregion
    }

    private void FixedUpdate()
    {
        // jump released early while still going up: push down for a shorter jump
        if (jumpCancelled && jumping && body.linearVelocity.y > 0)
        {
            // Runs every physics step while the conditions hold, so a jump released early loses
            // upward speed sooner and ends lower.
            body.AddForce(Vector2.down * smoothForce);
        }
    }

    private bool isGrounded()
    {
        // Casts the box from the player's centre downwards over castDistance; any hit on
        // groundLayer counts as grounded.
        if (Physics2D.BoxCast(transform.position, boxSize, 0, -transform.up, castDistance, groundLayer))
        {
            animator.SetBool("isFalling", false);
            animator.SetBool("isGrounded", true);

            return true;
        }
        else
        {
            animator.SetBool("isGrounded", false);
            return false;
        }
    } // checker if collision to ground in feet area

    private void OnDrawGizmos()
    {
        // Draws the box where the ground cast ends, for tuning boxSize and castDistance in the
        // editor.
        Gizmos.DrawWireCube(transform.position - transform.up * castDistance, boxSize);
    }

    // quick Dash
    private IEnumerator Dash()
    {
        dashAvailable = false;
        isDashing = true;

        // Saves whichever gravity scale is active, rising or falling, so it can be put back at the
        // end of the dash.
        float originalGravity = body.gravityScale; // assign original gravity
        body.gravityScale = 0f; // set gravity to 0

        // Clears earlier motion so the impulse gives the same dash speed every time.
        body.linearVelocity = Vector2.zero;

        // can dash left and right
        if (isFacingRight)
            direction = 1f;
        else
            direction = -1f;

        // The dash follows the facing side, not the input; Update overwrites direction from input
        // again on the next frame.
        body.AddForce(new Vector2(direction, 0f) * dashForce, ForceMode2D.Impulse);

        trail.emitting = true;

        #region show animation

        animator.SetBool("isDashing", true);

        #endregion

        yield return new WaitForSeconds(dashingTime);

        body.linearVelocity = Vector2.zero;
        trail.emitting = false;

        animator.SetBool("isDashing", false);

        body.gravityScale = originalGravity; // back to what it was

        isDashing = false;

        // The cooldown starts only after the dash ends, so with the defaults another dash is
        // possible 1.5 seconds after the first began.
        yield return new WaitForSeconds(dashCooldown);

        dashAvailable = true;
    }

    /// <summary>
    /// ////////////////////////////////////////////////////////////// flip animation
    /// </summary>
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private SpriteRenderer sprite;

    public bool isFacingRight { get; private set; } = true; // the sprite starts unflipped

    private void Flip(float direction)
    {
        // A direction of zero leaves the facing unchanged.
        if(direction < 0) // flip visually when moving left
        {
            sprite.flipX = true;
            isFacingRight = false;
        }
        else if (direction > 0)
        {
            sprite.flipX = false;
            isFacingRight = true;
        }
    }

    /// <summary>
    /// ////////////////////////////////////////////////////////////// interaction
    /// </summary>
    private bool isDebuffed; // check

    /// <summary>
    /// Set in Start from speed and used by RemoveEffects to undo a debuff.
    /// </summary>
    private float originalSpeed; // originalSpeed

    // Under effect...
    public void ReceiveEffect(float multiplier)
    {
        // Applies only the first effect until it is removed; a multiplier of 0.5 turns speed 5
        // into 2.5.
        if(!isDebuffed)
        {
            isDebuffed = true;
            speed *= multiplier;
        }
    }

    public void RemoveEffects()
    {
        if(isDebuffed)
        {
            isDebuffed = false;
            speed = originalSpeed;
        }
    }
}
