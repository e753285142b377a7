using UnityEngine;

public partial class WaitingState : BossState //Estado por defecto 
{
    public float sprintTargetDistance = 30f;
    public PlayerCharacter target;

    public override void Enter()
    {
        base.Enter();
        target = FindAnyObjectByType<PlayerCharacter>();
        InvokeRepeating("MantainDistanceFromPlayer", 0, 0.01f);


    }

    private void MantainDistanceFromPlayer()
    {
        if (target == null) return;
        float distance = Vector3.Distance(target.transform.position, boss.transform.position);

        // Within sprintTargetDistance (30) the boss stays put. It only closes in when the player
        // gets farther than that.
        if (distance > sprintTargetDistance)
        {
            Vector3 direction = (target.transform.position - transform.position).normalized; // Obtiene la direccion de la posicion del player, normalizado para que sea ~1
            boss.transform.position += direction * boss.speed * 0.01f; // Le suma la direccion multiplicado por la velocidad y el retirario de tiempo entre ciclo  para que se mueva de forma fluida
        }
    }
}
