using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public float smoothSpeed = 0.125f;

    void Start()
    {
        if (player == null)
        {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            if (p != null)
            {
                player = p.transform;
            }
        }
    }

    void LateUpdate()
    {
        if (player != null)
        {
            // La camera segue la posizione orizzontale del giocatore
            Vector3 targetPosition = new Vector3(player.position.x,transform.position.y,transform.position.z);
            //avvicinamento graduale usando il fattore smooth per eliminare possibili scatti
            Vector3 newPosition = Vector3.Lerp(transform.position, targetPosition, smoothSpeed);
            transform.position = newPosition;
        }
    }
}
