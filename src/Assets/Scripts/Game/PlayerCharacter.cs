using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
    public float maxHealth { get; private set; } = 50;
    public float currentHealth;

    // check
    private bool isDying;

    private bool isDamaged;

    [SerializeField]
    private Animator animator; // for damage input and die animation

    [SerializeField]
    private Transform respawnPoint; // revive back at starting position

    // invinsibility
    public float invinsibilityFrame = 1f; // for damage

    // Start is called before the first frame update
    void Start() // default
    {
        // reset health per scene
        currentHealth = maxHealth;

        // check on functions
        isDying = false;
        isDamaged = false;
    }

    public void Hurt(float damageTaken) // function to make player recieve damage on every successful hit
    {
        // Hits during the damaged window are ignored entirely, not queued.
        if(!isDamaged) // check if player is on state of recieving damage
        {
            currentHealth -= damageTaken;

            Debug.Log(currentHealth);

            // Health is not clamped and can go below zero.
            if (currentHealth <= 0 && !isDying) // player died
            {
                StartCoroutine(Die());
            }
            else
            {
                if(!isDying) // isDying == false
                    StartCoroutine(Hurted()); // quit recieving damage for the invinsibility duration
            }
        }
    }

    // effects
    private IEnumerator Hurted() // damage animation, then invinsibility time
    {
        // The toggle sets true here and false below. This stays correct because the guard in Hurt
        // prevents overlapping runs.
        isDamaged = !isDamaged;

        animator.SetBool("isDamaged", true);

        yield return new WaitForSeconds(0.2f);

        animator.SetBool("isDamaged", false);

        // The total invulnerability is invinsibilityFrame seconds, e.g. 1 gives 0.2 of animation
        // plus 0.8.
        yield return new WaitForSeconds(invinsibilityFrame - 0.2f);

        isDamaged = !isDamaged;
    }

    private IEnumerator Die() // player play death animation
    {
        animator.SetBool("isDying", true);
        isDying = !isDying;

        gameObject.GetComponent<PlayerController>().enabled = false;

        gameObject.GetComponent<PlayerAttack>().enabled = false;

        yield return null; // the animator enters the death state on its next update

        AnimatorClipInfo[] anim = animator.GetCurrentAnimatorClipInfo(0);

        yield return new WaitForSeconds(anim[0].clip.length);

        animator.SetBool("isDying", false);
        // Deactivating stops this object's coroutines. GameOver still runs because no yield comes
        // between.
        gameObject.SetActive(false);

        // immediately show game over menu
        FindAnyObjectByType<GameModel>().GameOver();
    }

    public void ResetState()
    {
        gameObject.transform.position = respawnPoint.position; // position back to there

        gameObject.SetActive(true);

        // Only Die disables these components.
        if (!gameObject.GetComponent<PlayerController>().enabled) // back to being alive
        {
            gameObject.GetComponent<PlayerController>().enabled = true;

            gameObject.GetComponent<PlayerAttack>().enabled = true;
        }

        // Start restores full health and clears isDying and isDamaged. A stopped Hurted coroutine
        // may have left isDamaged true.
        Start();
    }
}
