/*
 * Makes the boss summon: Enter creates a decoy, turns on the boss aura and starts Skill and
 * Summon. Skill plays the skill animation while the decoy visits each teleport point in turn, then
 * places two minions at random teleport points, slows the player directly, keeps gizmosIsActive
 * true for eight seconds and exits the state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class SummoningState : BossState //Estado de invocacion
{
    [SerializeField] GameObject fakeTeleportObject;
    [SerializeField] GameObject enemy1, enemy2, enemy3, enemy4;
    public List<Transform> teleportPoints;

    private GameObject fakeTeleport;
    private int index;
    private AuraEffect auraEffect;
    private PlayerController player;
    private bool gizmosIsActive;
    public override void Enter()
    {
        base.Enter();
        player = FindAnyObjectByType<PlayerController>();
        // A new decoy is instantiated on each Enter.
        fakeTeleport = Instantiate(fakeTeleportObject);
        StartCoroutine(Skill());
        // Skill pauses at its first wait before it reads auraEffect, so assigning it after
        // StartCoroutine still comes in time.
        auraEffect = boss.GetComponent<AuraEffect>();
        auraEffect.Active(true);
        StartCoroutine(Summon()); //avvio le ripetute evocazioni
    }

    IEnumerator Skill()
    {
        if (boss.GetComponent<ReactiveTarget>().EnemyIsDying()) { yield break; }
        // Not awaited: the decoy moves in parallel, resting the given seconds at each point before
        // hiding.
        StartCoroutine(FakeTeleport(2));
        anim.StartAnimation((int)AnimationState.skill);
        yield return new WaitForSeconds(anim.GetClipDuration());
        SummonMinions();
        // The slow is applied to the player directly, whatever the distance to the aura.
        player.ReceiveEffect(auraEffect.slowMultiplier);
        gizmosIsActive = true;
        yield return new WaitForSeconds(8);
        gizmosIsActive = false;
        Exit();
    }

    IEnumerator FakeTeleport(int seconds)
    {
        foreach (Transform point in teleportPoints)
        {
            fakeTeleport.transform.position = point.position;
            fakeTeleport.SetActive(true);
            yield return new WaitForSeconds(seconds);
        }
        fakeTeleport.SetActive(false);
    }
    private void OnDisable() //El señuelo se esconde si el estado termina antes
    {
        if (fakeTeleport != null) { fakeTeleport.SetActive(false); }
    }
    void SummonMinions()
    {
        NextIndex();
        // Each index is drawn independently, so both minions can land on the same point; with four
        // points index is 0 to 3.
        Transform point1 = teleportPoints[index];
        enemy1.transform.position = point1.position;
        enemy1.SetActive(true);

        NextIndex();
        Transform point2 = teleportPoints[index];
        enemy2.transform.position = point2.position;
        enemy2.SetActive(true);
    }
    void NextIndex() //Obtiene un indice para los teleports
    {
        index = UnityEngine.Random.Range(0, teleportPoints.Count);
    }
}
