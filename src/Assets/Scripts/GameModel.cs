using UnityEngine;

public class GameModel : MonoBehaviour
{
    public PlayerCharacter player;
    public SpawnManager[] spawners;
    public PlatformManager platformManager;
    public PowerUpManager powerUpManager;
    public IdleSpawnController idleSpawner;
    public SummonerBoss boss;
    public Transform startPosition;
    [SerializeField]
    private GameObject deathScreen;
    [SerializeField]
    private GameObject pauseScreen;
    [SerializeField]
    private GameObject winScreen;

    private void Awake()
    {
        player = FindAnyObjectByType<PlayerCharacter>();
        boss = FindAnyObjectByType<SummonerBoss>();
        spawners = FindObjectsByType<SpawnManager>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        platformManager = FindAnyObjectByType<PlatformManager>();
        powerUpManager = FindAnyObjectByType<PowerUpManager>();
        boss.gameObject.SetActive(false);
    }

    private void Start()
    {
        NewGame();
    }

    public void StartLevel(int level)
    {
        //disattivo tutti i nemici rimasti nel livello precedente
        EnemyIA[] enemies = FindObjectsByType<EnemyIA>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        foreach (EnemyIA enemy in enemies)
        {
            enemy.gameObject.SetActive(false);
        }
        //attivo i nemici relativi al livello corrente
        for (int i = 0; i < spawners.Length; i++)
        {
            if (spawners[i].levelNumber == level) //nel caso lo spawn manager corrente sia associato al livello richiesto i nemici si attivano
            {
                spawners[i].gameObject.SetActive(true);
                spawners[i].ActivateEnemies();
            }
            else //altrimenti i nemici dello spawn manager si disattivano
            {
                spawners[i].gameObject.SetActive(false);
            }
        }
        //disattivo le piattaforme verticali (per precauzione)
        VerticalPlatforms[] vPlatforms = FindObjectsByType<VerticalPlatforms>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        foreach (VerticalPlatforms vPlatform in vPlatforms)
        {
            vPlatform.gameObject.SetActive(false);
        }
        //disattivo le piattaforme cadenti
        FallingPlatform[] fPlatforms = FindObjectsByType<FallingPlatform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        foreach (FallingPlatform fPlatform in fPlatforms)
        {
            fPlatform.gameObject.SetActive(false);
        }
        //riattivo le piattaforme della pool
        platformManager.ActivatePlatform();
        //avvio la scelta degli oggetti
        PlatformChooser chooser = FindAnyObjectByType<PlatformChooser>();
        if (chooser != null)
        {
            chooser.ResetPlacedPlatform();
            chooser.StartPlacement();
        }
        //avvio la rotazione delle piattaforme bilanciate
        PlatformRotator rotator = FindFirstObjectByType<PlatformRotator>();
        if (rotator != null)
        {
            rotator.ResetPlacedPlatform();
            rotator.StartPlacement();
        }
        //scelgo la difficoltà del livello associando il tempo necessario a se stesso per la creazione dei nemici
        if (level == 2)
        {
            idleSpawner.SetThreshold(3);
        }
        else
        {
            idleSpawner.SetThreshold(5);
        }
        if (level == 3) //se il giocatore arriva al livello finale
        {
            idleSpawner.gameObject.SetActive(false); //disattivo lo spawn controllato dall'inattività
            boss.gameObject.SetActive(true); //attivo il boss
        }
    }

    public void NewGame()
    {
        idleSpawner.gameObject.SetActive(true); //dopo il combattimento con il boss si torna alla difficoltà solita
        boss.gameObject.SetActive(false);
        StartLevel(1); //devo iniziare dal primo livello
        deathScreen.SetActive(false); //mi assicuro che le schermate non siano visibili
        pauseScreen.SetActive(false);
        winScreen.SetActive(false);
        player.ResetState(); //resetto il giocatore
        EnemyIA[] enemies = FindObjectsByType<EnemyIA>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        foreach (EnemyIA enemy in enemies)
        {
            enemy.ResetEnemyState();
        }
        powerUpManager.ActivatePowerUp(true);
    }

    public void GameOver()
    {
        deathScreen.SetActive(true);
        //disabilito tutti i power up (resterebbero attivi se lo sono rimasti fino alla sconfitta del giocatore)
        powerUpManager.ActivatePowerUp(false);
        ResetPlatforms();
    }

    public void PlayerHasWin() 
    {
        ResetPlatforms();
        winScreen.SetActive(true);
    }

    //funzione che ritorna true se tutti i nemici della scena attuale sono stati sconfitti
    public bool AllEnemiesKilled()
    {
        EnemyIA[] enemies = FindObjectsByType<EnemyIA>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        return enemies.Length == 0;
    }

    public void ResetPlatforms()
    {
        BalancingPlatform[] balancingPlatforms = FindObjectsByType<BalancingPlatform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        foreach (BalancingPlatform p in balancingPlatforms)
        {
            p.ResetRotation();
        }

        BlockReset[] blocks = FindObjectsByType<BlockReset>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
        foreach (BlockReset b in blocks)
        {
            b.ResetBlock();
        }
    }
}
