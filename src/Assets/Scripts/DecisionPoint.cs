/*
 * Calls ChangeDirection on the PlatformEnemy of any collider entering this trigger; colliders
 * without one are ignored.
 */
using UnityEngine;

public class DecisionPoint : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        // recupero dal nemico
        PlatformEnemy enemy = other.gameObject.GetComponent<PlatformEnemy>();
        if (enemy)
        {
            enemy.ChangeDirection();
        }
    }
}
