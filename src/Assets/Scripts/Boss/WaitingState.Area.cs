using UnityEngine;

/// <summary>
/// stato in cui il boss attende che il giocatore entri nell'area del boss
/// </summary>
public partial class WaitingState : BossState
{
    public float areaHeigth = 60;
    public float areaWidth = 20;

    void FixedUpdate()
    {
        //boxcast attorno al boss per capire quando il player entra nell'area nella quale ci sarà il boss
        RaycastHit2D rayCast = Physics2D.BoxCast(transform.position, new Vector3(areaHeigth, areaWidth), 0, Vector2.zero, 0, LayerMask.GetMask("Player"));
        //se il raycast trova il player
        if (rayCast.transform != null && rayCast.transform.gameObject.GetComponent<PlayerCharacter>())
        {
            Exit(); //esco per far partire il movimento
        }
    }
}
