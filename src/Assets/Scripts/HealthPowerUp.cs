using UnityEngine;

public class HealthPowerUp : MonoBehaviour
{
    public float healthCured; //salute che il power up ripristina al player
    private void Start()
    {
        healthCured = 10;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // recupero direttamente il player
            PlayerCharacter player = collision.GetComponent<PlayerCharacter>();
            player.currentHealth += healthCured; //quando calpesta il power up guadagna vita
            //se la vita guadagnata è superiore a quella massima riporto la vita al valore massimo
            if (player.currentHealth > player.maxHealth)
            {
                player.currentHealth = player.maxHealth;
            }
            gameObject.SetActive(false); //disattivo temporaneamente l'oggetto
        }
    }
}
