/*
 * Moves each pooled platform to a spawn point, wrapping through the points with a modulo,
 * activates it and re-queues it at once, so every call reuses the same instances.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    public Transform[] spawnPoints;
    private ObjectPool platformPool;

    private void Start()
    {
        platformPool = GetComponent<ObjectPool>();
    }

    public void ActivatePlatform()
    {
        for (int i = 0; i < platformPool.size; i++)
        {
            GameObject platform = platformPool.pull();
            platform.transform.position = spawnPoints[i % spawnPoints.Length].position;
            if(platform.GetComponent<VerticalPlatforms>() != null)
            {
                // For i = 0 to 3 this gives phase offsets of 0, π/2, π and 3π/2.
                float offset = i * Mathf.PI / 2f; //sfasamento di 90° tra ogni piattaforma
                platform.GetComponent<VerticalPlatforms>().SetPhaseShift(offset);
            }
            platform.SetActive(true);
            platformPool.push(platform);
        }
    }
}
