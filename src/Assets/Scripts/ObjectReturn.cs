using UnityEngine;

/// <summary>
/// script che contiene una funzione richiamata nell'animazione di morte del nemico
/// </summary>
public class ObjectReturn : MonoBehaviour
{
    private ObjectPool pool;

    /// <summary>
    /// funzione richiamata nell'animazione di morte che rimette l'oggetto in pool
    /// </summary>
    public void DisableObject()
    {
        if (pool != null)
        {
            pool.push(gameObject);
        }
    }

    public void SetPool(ObjectPool pool)
    {
        this.pool = pool;
    }
}
