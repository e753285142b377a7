using UnityEngine;

public class AttackPowerUp : MonoBehaviour
{
    public float attackIncrease;
    void OnTriggerEnter2D(Collider2D collision)
    {
        //aumento il danno attuale del player
        if (collision.CompareTag("Player"))
        {
            // Recupera direttamente l'istanza del Player
            collision.GetComponent<PlayerAttack>().attackDamage += attackIncrease;
            // disattivo temporaneamente
            gameObject.SetActive(false);
        }
    }
}
