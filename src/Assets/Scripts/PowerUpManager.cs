/*
 * Moves each pooled power-up to a spawn point, wrapping through the points, shows or hides it by
 * the flag and re-queues it at once so the same instances are reused.
 */
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    public Transform[] spawnPoints;
    private ObjectPool PowerUpPool;

    private void Start()
    {
        PowerUpPool = GetComponent<ObjectPool>();
    }

    public void ActivatePowerUp(bool active)
    {
        for (int i = 0; i < PowerUpPool.size; i++)
        {
            GameObject powerUp = PowerUpPool.pull();
            powerUp.transform.position = spawnPoints[i % spawnPoints.Length].position;
            powerUp.SetActive(active);
            PowerUpPool.push(powerUp);
        }
    }
}
