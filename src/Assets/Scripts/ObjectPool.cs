using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public int size = 4;
    [SerializeField]
    public GameObject[] prefabs; //oggetti che saranno attivati random (in questo arrai ci sono i due tipi di nemici normali)

    private Queue<GameObject> pool = new Queue<GameObject>(); //inserisce elementi alla fine e li toglie dall'inizio

    private GameObject obj; //oggetto che viene circolato nella pool

    private void Awake()
    {
        int desiredObjectType = 0; //indice che decide quale tipo di game object inserire
        for (int i = 0; i < size; i++)
        {
            desiredObjectType = i % prefabs.Length; //similmente a spawner per scegliere il tipo di elemento del prefab in maniera ciclica
            obj = Instantiate(prefabs[desiredObjectType]); //istanza del prefab
            pool.Enqueue(obj);//inserisco game object nella pool
            obj.SetActive(false);//disattivo il game object che sarà attivo alla chiamata di inizializzazione del gioco
        }
    }

    /// <summary>
    /// funzione che inserisce l'oggetto nella pool
    /// </summary>
    /// <param name="obj"></param>
    public void push(GameObject obj)
    {
        pool.Enqueue(obj);
    }

    /// <summary>
    /// funzione che ritorna l'elemento rilasciato dalla pool (se la pool è vuota ne crea uno nuovo)
    /// </summary>
    /// <returns></returns>
    public GameObject pull()
    {
        if (pool.Count > 0)
        {
            return pool.Dequeue();
        }
        else
        {
            obj = Instantiate(prefabs[0]);
            obj.SetActive(false); //come quelli della pool, si attiva solo dopo essere stato posizionato
            return obj;
        }
    }
}
