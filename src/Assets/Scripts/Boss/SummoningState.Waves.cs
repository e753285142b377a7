using UnityEngine;
using System.Collections;

/// <summary>
/// stato in cui il boss crea ondate di nemici
/// </summary>
public partial class SummoningState : BossState
{
    public ObjectPool enemyPool;
    public Transform[] spawnPoints; //punti dai quali fa spawnare i nemici
    public float interval = 1.0f;

    private IEnumerator Summon()
    {
        if (boss.GetComponent<ReactiveTarget>().EnemyIsDying()) //se il boss sta morendo non richiamo nemici
        {
            yield break;
        }

        anim.StartAnimation((int)AnimationState.summon); //richiamo l'animazione del boss
        //attendo che l'animazione termini prima di riportare il boss in stato Idle per iniziare a richiamare i nemici
        yield return new WaitForSeconds(anim.GetClipDuration());
        anim.StartAnimation((int)AnimationState.wait);

        for (int i = 0; i < enemyPool.size; i++)
        {
            Transform point = spawnPoints[i % spawnPoints.Length]; //con % evito di uscire dall'array
            GameObject enemy = enemyPool.pull();
            enemy.transform.position = point.position;
            enemy.gameObject.SetActive(true);
            enemy.GetComponent<ObjectReturn>().SetPool(enemyPool); //associo il nemico alla pool
            yield return new WaitForSeconds(interval);
        }
        Exit(); //esco per tornare a combattere
    }
}
