/*
 * Applies an effect once to each object that enters a circle around this object and removes it
 * when the object leaves. Every frame, Update calls CastAura, which collects what is in range,
 * gives new arrivals their effect (player controllers get slowMultiplier, EnemyIA components get
 * damageMulltiplier), then strips effects from tracked objects no longer detected. Active toggles
 * the per-frame scan, and turning it off removes effects from everything tracked and empties the
 * set, so a later Active(true) reapplies effects on the next scan.
 */
using UnityEngine;
using System.Collections.Generic;

public class AuraEffect : MonoBehaviour
{
    public float auraRadius = 14;
    public float slowMultiplier = 0.5f;
    public float damageMulltiplier = 2;

    /// <summary>
    /// Objects that currently have the effect; the Contains check means each object is affected
    /// once per entry, not once per frame.
    /// </summary>
    private HashSet<GameObject> auraZone = new HashSet<GameObject>();
    
    void Update()
    {
        CastAura();
    }

    public void CastAura()
    {
        // With a zero direction the cast does not travel, so it acts as an overlap test of the
        // circle at the current position.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, auraRadius, Vector2.zero);
        List<GameObject> detected = new List<GameObject>();

        foreach (var hit in hits)
        {
            GameObject obj = hit.transform.gameObject;
            detected.Add(obj);

            if (!auraZone.Contains(obj))
            {
                auraZone.Add(obj);

                PlayerController player = obj.GetComponent<PlayerController>();
                EnemyIA enemy = obj.GetComponent<EnemyIA>();

                if (player != null)
                {
                    player.ReceiveEffect(slowMultiplier);
                }

                if (enemy != null)
                {
                    enemy.ReceiveEffect(damageMulltiplier);
                }
            }
        }

        // Leavers are gathered first because removing from auraZone while enumerating it would
        // throw.
        List<GameObject> toRemove = new List<GameObject>();

        foreach (var obj in auraZone)
        {
            if (!detected.Contains(obj))
            {
                toRemove.Add(obj);
            }
        }

        foreach (var obj in toRemove)
        {
            RemoveEffectsFrom(obj);
            auraZone.Remove(obj);
        }
    }

    private void RemoveEffectsFrom(GameObject obj)
    {
        PlayerController player = obj.GetComponent<PlayerController>();
        if (player != null)
        {
            player.RemoveEffects();
        }

        EnemyIA enemy = obj.GetComponent<EnemyIA>();
        if (enemy != null)
        {
            enemy.RemoveEffects();
        }
    }

    public void Active(bool isActive)
    {
        if (isActive)
        {
            enabled = true;
        }
        else
        {
            // Disabling stops Update, so CastAura no longer runs until Active(true).
            enabled = false;
            foreach (var obj in auraZone)
            {
                RemoveEffectsFrom(obj);
            }
            auraZone.Clear();
        }
    }
}
