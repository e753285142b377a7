using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;

public class PlayerAttack : MonoBehaviour
{
    private PlayerController playerController;

    public float attackDamage;

    [SerializeField] // Transform attackArea
    private Transform attackArea; // hit area of the attack

    private float offsetHitbox;
    private float attackLocation;

    [SerializeField] // float attackRange
    private float attackRange;

    [SerializeField] // Time set per attack animation
    private float attackTime = 0.25f;

    private bool isAttacking; // attack checker
    private bool attackCombo; // combo attack checker

    private RaycastHit2D[] hits; // these hits

    [SerializeField]
    private LayerMask Enemy; // identifier of enemies

    [SerializeField]
    private Animator animator; // attack animation

    void Start()
    {
        playerController = GetComponent<PlayerController>();
        attackCombo = true;
        isAttacking = false;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isAttacking) // not in the attack state yet
        {
            StartCoroutine(FirstAttack());
        }
        else if (Input.GetMouseButtonDown(0) && isAttacking && attackCombo) // pressed again while attacking, start combo attack
        {
            // Clearing the flag allows only one combo per attack; ComboAttack sets it back when it
            // ends.
            attackCombo = !attackCombo;
            StartCoroutine(ComboAttack());
        }
        else
            return;
    }

    private void Attack() // deal damage
    {
        // Facing left mirrors the hitbox to the other side by subtracting twice its local x. For
        // example, a local x of 0.5 moves the cast centre 1 unit left. This relies on flipX
        // leaving the child's local position unchanged.
        if (playerController.isFacingRight) // attack to right side
            offsetHitbox = 0;
        else // attack to left side
            offsetHitbox = attackArea.localPosition.x * 2;

        // With distance 0 the circle cast only tests overlap at its centre, so the direction
        // argument does not move it.
        hits = Physics2D.CircleCastAll(new Vector3(attackArea.position.x - offsetHitbox, attackArea.position.y, attackArea.position.z),
            attackRange,
            new Vector2(playerController.direction, 0),
            0,
            Enemy);

        foreach (var target in hits)
        {
            ReactiveTarget enemy = target.collider.gameObject.GetComponent<ReactiveTarget>();

            if (enemy != null)
                enemy.ReactToHit(attackDamage);
        }
    }

    public IEnumerator FirstAttack() // reset animation after attacking
    {
        isAttacking = true;
        animator.SetBool("isAttacking", true);

        Attack();
        // Waiting one frame lets the animator see isAttacking true before it is reset.
        yield return null;

        animator.SetBool("isAttacking", false);
        yield return new WaitForSeconds(attackTime);

        isAttacking = false;
    }

    public IEnumerator ComboAttack() // wait for the first attack, then play the combo
    {
        // Waits until FirstAttack, including its attackTime delay, has finished.
        while (isAttacking)
        {
            yield return null;
        }

        animator.SetBool("isDoingCombo", true);

        yield return null; // the animator enters the combo state on its next update

        AnimatorClipInfo[] anim = animator.GetCurrentAnimatorClipInfo(0);

        // Damage lands at 75% of the clip, and the last 25% plays out after it. This assumes layer
        // 0 has a clip playing, or anim[0] throws.
        yield return new WaitForSeconds(anim[0].clip.length * .75f);

        Attack();

        yield return new WaitForSeconds(anim[0].clip.length * .25f);

        animator.SetBool("isDoingCombo", false);

        attackCombo = !attackCombo;
    }
}
