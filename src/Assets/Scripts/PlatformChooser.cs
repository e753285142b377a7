using UnityEngine;
using System.Collections.Generic;

public class PlatformChooser : MonoBehaviour
{
    [Header("Prefab e spawn")]
    public List<GameObject> platformPrefabs = new List<GameObject>();
    public Transform spawnPoint;

    [Header("Preview")]
    public Color previewColor = new Color(1f, 1f, 1f, 0.45f);

    [Header("Input")]
    public KeyCode prevKey = KeyCode.Alpha2;
    public KeyCode nextKey = KeyCode.Alpha1;
    public KeyCode confirmKey = KeyCode.Alpha3;

    private int selectedIndex = 0;
    private GameObject previewPlatform;
    private GameObject placedPlatform;
    private bool isPlacing = false;

    void Start()
    {
        StartPlacement();
    }

    /// <summary>
    /// funzione che inizia a mostrare la prima piattaforma (avviare l'ordine alla fine di gameModel.StartLevel)
    /// </summary>
    public void StartPlacement()
    {
        // Mostro la piattaforma di default (indice 0)
        SpawnPreview(platformPrefabs[selectedIndex], spawnPoint.position, Quaternion.identity);
        isPlacing = true;
    }

    /// <summary>
    /// funzione che crea e applica preview alla piattaforma
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="position"></param>
    /// <param name="rotation"></param>
    void SpawnPreview(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (previewPlatform != null)
        {
            Destroy(previewPlatform);
        }
        previewPlatform = Instantiate(prefab, position, rotation);
        ApplyPreviewState(previewPlatform, true);
    }

    /// <summary>
    /// funzione che fa comparire correttamente la preview (color e theggers)
    /// </summary>
    /// <param name="go"></param>
    /// <param name="previewOn"></param>
    void ApplyPreviewState(GameObject go, bool previewOn)
    {
        // color
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.color = previewOn ? previewColor : Color.white;
        }
        // disattivo i trigger (player non prenda l'oggetto che non viene utilizzato
        var col = go.GetComponent<Collider2D>();
        if (col != null)
        {
            col.enabled = !previewOn;
        }
        // disattivo simulazioe fisica (preview sospeso)
        var rb = go.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.simulated = !previewOn;
        }
    }

    /// <summary>
    /// scorro tra le piattaforme disponibili
    /// </summary>
    void Update()
    {
        if (!isPlacing || previewPlatform == null)
        {
            return;
        }

        // tasti per scrorrere tra una piattaforma e l'altra 
        if (Input.GetKeyDown(prevKey))
        {
            SelectPrev();
        }
        if (Input.GetKeyDown(nextKey))
        {
            SelectNext();
        }
        // Tasti per il posizionamento
        if (Input.GetKeyDown(confirmKey))
        {
            ConfirmPlacement();
        }
    }

    public void SelectNext()
    {
        int newIndex = (selectedIndex + 1) % platformPrefabs.Count;
        SwapPreview(newIndex);
    }

    public void SelectPrev()
    {
        int newIndex = (selectedIndex - 1 + platformPrefabs.Count) % platformPrefabs.Count;
        SwapPreview(newIndex);
    }

    /// <summary>
    /// funzione che effettua lo scorrimento delle piattaforme
    /// </summary>
    /// <param name="newIndex"></param>
    void SwapPreview(int newIndex)
    {
        if (platformPrefabs.Count == 0)
        {
            return;
        }
        // salvo la posizione corrente dell'indicatore
        Vector3 pos = spawnPoint.position;
        Quaternion rot = Quaternion.identity;
        if (previewPlatform != null)
        {
            pos = previewPlatform.transform.position;
            rot = previewPlatform.transform.rotation;
        }
        // cambio indeice e creo preview della piattaforma nuova
        selectedIndex = newIndex;
        SpawnPreview(platformPrefabs[selectedIndex], pos, rot);
    }


    /// <summary>
    /// funione che posiziona la piattaforma correntemenete mostrata
    /// </summary>
    void ConfirmPlacement()
    {
        if (previewPlatform == null)
        {
            return;
        }
        // salvo posizione
        Vector3 pos = previewPlatform.transform.position;
        Quaternion rot = previewPlatform.transform.rotation;
        //salvo prefab della piattafroma attiva
        GameObject prefabToPlace = platformPrefabs[selectedIndex];
        // distruggo la preview
        Destroy(previewPlatform);
        // istanzio la piattaforma vera e propria
        placedPlatform = Instantiate(prefabToPlace, pos, rot);
        previewPlatform = null;
        isPlacing = false;
    }

    /// <summary>
    /// funzione che resetta la piattaforma da utilizzare 
    /// (utilizzata per il reset a fine livello)
    /// </summary>
    public void ResetPlacedPlatform()
    {
        if (placedPlatform != null)
        {
            Destroy(placedPlatform);
            placedPlatform = null;
        }
        selectedIndex = 0;
        isPlacing = false;
    }
}
