/*
 * Activates each pooled enemy at a spawn point and re-queues it at once, so every call reuses the
 * same instances.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public int levelNumber = 1;
    public Transform[] spawnPoints;
    private ObjectPool enemyPool;

    private void Start()
    {
        enemyPool = GetComponent<ObjectPool>();
    }

    public void ActivateEnemies()
    {
        for (int i = 0; i < enemyPool.size; i++)
        {
            GameObject enemy = enemyPool.pull();
            // With four enemies and three points, the fourth enemy reuses point 0.
            enemy.transform.position = spawnPoints[i % spawnPoints.Length].position;
            enemy.SetActive(true);
            enemyPool.push(enemy);
        }
    }


}
