using UnityEngine;

public class FallZone : MonoBehaviour
{
    private GameModel model;
    public float fallingDamage;
    public Transform checkPoint;
    public int levelNumber;

    private void Start()
    {
        model = FindAnyObjectByType<GameModel>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //se cade il player subisce danno, il livello riparte e lui torna al checkpoint
        if (other.CompareTag("Player"))
        {
            PlayerCharacter player = other.GetComponent<PlayerCharacter>();
            player.Hurt(fallingDamage);
            model.StartLevel(levelNumber);
            player.transform.position = checkPoint.position;
        }
        //nemici e piattaforme che cadono vengono disattivati
        if (other.GetComponent<ReactiveTarget>() || other.CompareTag("Platform"))
        {
            other.gameObject.SetActive(false);
        }
    }
}
