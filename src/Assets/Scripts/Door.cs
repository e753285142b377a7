using UnityEngine;

public class Door : MonoBehaviour
{
    public Transform destination;
    private GameModel model;
    public int nextLevel = 2;

    private void Start()
    {
        model = FindAnyObjectByType<GameModel>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && destination != null)
        {
            //se il giocatore vuole passare alla seconda scena il passaggio è consentito solo se ha sconfitto i nemici
            if (nextLevel == 2)
            {
                if (model.AllEnemiesKilled())
                {
                    other.transform.position = destination.position;
                    model.StartLevel(nextLevel);
                }
            }
            //per ogni altra scena il player si muove normalmente
            else
            {
                other.transform.position = destination.position;
                model.StartLevel(nextLevel);
            }
        }
    }
}
