using UnityEngine;

public class IdleSpawnController : MonoBehaviour
{
    private ObjectPool enemyPool; //oggetto che contiene i vampiri da far spawnare
    private PlayerCharacter player;
    private float idleThreshold = 10f; //tempo di inattività del player al termine del quale spawnano i nemici

    private float timer;
    private Vector3 lastPosition;

    void Start()
    {
        player = FindAnyObjectByType<PlayerCharacter>();
        enemyPool = GetComponent<ObjectPool>();
        lastPosition = player.transform.position;
    }

    void Update()
    {
        SpawnIfIdle();
    }

    /// <summary>
    /// funzione che controlla lo stato di inattività del player
    /// </summary>
    private void SpawnIfIdle()
    {
        //posizioni dalle quali possono spawnare i nemici ottenuto sommando in punti relativi alla posizione del player
        Vector3[] spawnPoints = { new Vector3(7, 10, 0), new Vector3(-7, 10, 0) }; //relativi al player
        Vector3 currentPosition = player.transform.position;

        //se il player si è spostato di meno di 0.1 rispetto alla posizione precedente inizio a contare il tempo in cui è fermo
        //uso una funzione di Vector3 per capire se si sta muovendo effettivamente, spostamenti inferiori a 0.1 sono irrilevanti
        if (Vector3.Distance(currentPosition, lastPosition) < 0.1f) 
        {
            timer += Time.deltaTime; //tempo inizio ad aumentare se è stato fermo
            //se il tempo supera la soglia insieriamo dei nemici
            if (timer >= idleThreshold)
            {
                for(int i = 0; i < enemyPool.size; i++)
                {
                    GameObject enemy = enemyPool.pull();
                    enemy.transform.position = player.transform.position + spawnPoints[i % spawnPoints.Length]; //creo nemico in base ai punti di spawn
                    enemy.GetComponent<ObjectReturn>().SetPool(enemyPool); //assegno il nemico alla pool
                    enemy.SetActive(true);
                }
                timer = 0;
                lastPosition = currentPosition;
            }
        }
        //se il player si è spostato resetto il timer e prendo la nova posizione del player
        else
        {
            timer = 0;
            lastPosition = currentPosition;
        }
    }

    /// <summary>
    /// funzione che permette di cambiare la difficoltà del livello
    /// </summary>
    /// <param name="threshold"></param>
    public void SetThreshold(float threshold)
    {
        this.idleThreshold = threshold;
    }
}
