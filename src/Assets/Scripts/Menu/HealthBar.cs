/*
 * Each frame, sets the bar's fill to current health divided by twice the maximum, so full health
 * fills half the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    [SerializeField]
    private PlayerCharacter playerHealth;

    [SerializeField]
    private Image totalHealth;

    [SerializeField]
    private Image CurrentHealth;

    private void Start()
    {
        CurrentHealth.fillAmount = playerHealth.currentHealth / (playerHealth.maxHealth * 2);
    }

    void Update()
    {
        CurrentHealth.fillAmount = playerHealth.currentHealth / (playerHealth.maxHealth * 2);
    }
}
