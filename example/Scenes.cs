/*
 * Builds the menu and the game scene in code and registers them with Host. Register names four
 * layers and files Menu under scene 0 and Game under scene 1, which Program.Main then loads
 * through Host.Load(0). Each builder makes objects with Obj or Ui and stacks parts on them with
 * helpers that return what they were given, so Box(Draw(Obj(...))) yields one object with a
 * position, a placeholder sprite and a collider. Add finds or adds a component and passes
 * alternating field names and values to Host.Set. Game makes the prefabs first, then the ground,
 * player, level objects, spawners, boss and screens, wiring parts to each other by reference.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The two scenes, built in code as a Unity scene holds them: the main menu (0) and the game (1).
// Objects are made in the order their Start is wanted; sprites are blank placeholders.
public static class Scenes
{
    /// <summary>
    /// Each layer number serves both as GameObject.layer and as a bit position in a LayerMask: 1
    /// &lt;&lt; Ground is 64 and 1 &lt;&lt; Enemy is 256.
    /// </summary>
    public const int Ground = 6, Player = 7, Enemy = 8, Environment = 9;

    public static void Register()
    {
        Host.Layer(Ground, "Ground");
        Host.Layer(Player, "Player");
        Host.Layer(Enemy, "Enemy");
        Host.Layer(Environment, "Environment");
        Host.Scene(0, Menu);
        Host.Scene(1, Game);
    }

    static void Menu()
    {
        // The field names passed here and to Add are plain strings, so the compiler does not check
        // them against the components' fields.
        var menu = Add<MenuManager>(new GameObject("Menu"));
        var controls = Ui("Controls panel", 0, 0);
        controls.AddComponent<Image>();
        controls.SetActive(false);
        Host.Set(menu, "controlScene", controls);
        // A null parent leaves the three buttons and their arrow at the scene root, and the order
        // of the tuples sets their order from top to bottom.
        Choices(null, ("Start", menu.StartGame), ("Controls", menu.Control), ("Quit", menu.Quit));
        new GameObject("Mouse").AddComponent<HideMouse>();
    }

    static void Game()
    {
        // prefabs
        var bullet = Projectile(Host.Prefab("Bullet"));
        var basic = Basic(Host.Prefab("Basic enemy"));
        var flying = Flying(Host.Prefab("Flying enemy"), bullet);
        var exploding = Exploding(Host.Prefab("Exploding enemy"));
        var golem = Golem(Host.Prefab("Golem"), bullet);
        var platformEnemy = PlatformWalker(Host.Prefab("Platform enemy"));
        var health = Box(Host.Prefab("Health power-up"), 1, 1, true);
        Add<HealthPowerUp>(Draw(health));
        var attack = Box(Host.Prefab("Attack power-up"), 1, 1, true);
        Add<AttackPowerUp>(Draw(attack), "attackIncrease", 5f);
        // Platform takes a body type or null: falling platforms get a Static body, vertical ones a
        // Kinematic body, and planks and ramps get none.
        var falling = Platform(Host.Prefab("Falling platform"), 3, RigidbodyType2D.Static);
        Add<FallingPlatform>(falling);
        var vertical = Platform(Host.Prefab("Vertical platform"), 3, RigidbodyType2D.Kinematic);
        Add<VerticalPlatforms>(vertical, "moveDistance", 2f);
        var plank = Platform(Host.Prefab("Plank"), 3, null);
        var longPlank = Platform(Host.Prefab("Long plank"), 6, null);
        var ramp = Platform(Host.Prefab("Ramp"), 4, null);
        var fakeTeleport = Draw(Host.Prefab("Fake teleport"));

        // three levels of ground, each with its checkpoint and fall zone
        var checkpoints = new Transform[3];
        for (int level = 0; level < 3; level++)
        {
            // Levels sit 300 apart, so left is -30, 270 and 570. The 140-wide ground then spans
            // -30..110, 270..410 and 570..710, and the checkpoints land at x 0, 310 and 610. Each
            // 300-wide fall zone is centred under its ground at y -15.
            float left = level * 300 - 30;
            // The ground collider is thickened from Platform's 0.5 to 1. Centred at y -0.5, its
            // top is at y 0, where the player stands: two units high and centred at y 1.
            Platform(Obj("Ground " + (level + 1), left + 70, -0.5f), 140, null).GetComponent<BoxCollider2D>().size.y = 1;
            checkpoints[level] = Obj("Checkpoint " + (level + 1), left + 30 + (level == 0 ? 0 : 10), 1).transform;
            Add<FallZone>(Box(Obj("Fall zone " + (level + 1), left + 70, -15), 300, 4, true),
                "fallingDamage", 5f, "checkPoint", checkpoints[level], "levelNumber", level + 1);
        }

        var player = Obj("Player", 0, 1, "Player", Player);
        Box(player, 1, 2, false);
        Body(player, RigidbodyType2D.Dynamic).constraints = RigidbodyConstraints2D.FreezeRotation;
        var sprite = Draw(player).GetComponent<SpriteRenderer>();
        var animator = player.AddComponent<Animator>();
        var trail = player.AddComponent<TrailRenderer>();
        // The attack area is placed before parenting, and SetParent keeps the world position. It
        // therefore sits one unit right of the player's centre at (0, 1) and follows the player.
        var attackArea = Obj("Attack area", 1, 1);
        attackArea.transform.SetParent(player.transform);
        Add<PlayerCharacter>(player, "animator", animator, "respawnPoint", checkpoints[0]);
        // The ground mask is 64, which selects layer 6 only. Platforms and the block are put on
        // that layer too, so they count as ground.
        Add<PlayerController>(player, "groundLayer", (LayerMask)(1 << Ground), "boxSize", new Vector2(0.9f, 0.1f), "castDistance", 1f,
            "standardJumpForce", 15f, "animator", animator, "sprite", sprite, "trail", trail);
        Add<PlayerAttack>(player, "attackDamage", 5f, "attackArea", attackArea.transform, "attackRange", 1.5f,
            "Enemy", (LayerMask)(1 << Enemy), "animator", animator);
        Add<CameraFollow>(Obj("Main Camera", 0, 3));

        // level 1: power-ups, platforms of every kind, a block and the two placement tools
        Add<MovingPlatform>(Platform(Obj("Moving platform", 15, 2.5f), 3, null), "moveDistance", 3f);
        // A Dynamic body with a frozen position can only turn, so the platform tips without moving
        // away.
        var balancing = Platform(Obj("Balancing platform", -12, 2.5f), 6, RigidbodyType2D.Dynamic);
        balancing.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        Add<BalancingPlatform>(balancing);
        var block = Box(Draw(Obj("Block", -5, 0.5f, "Untagged", Ground)), 1, 1, false);
        Body(block, RigidbodyType2D.Dynamic).constraints = RigidbodyConstraints2D.FreezeRotation;
        Add<BlockReset>(block);
        Pool(Obj("Power-ups", 0, 0), 2, health, attack).AddComponent<PowerUpManager>().spawnPoints = Points((5, 0.5f), (8, 0.5f));
        Pool(Obj("Platforms", 0, 0), 4, falling, vertical, vertical).AddComponent<PlatformManager>().spawnPoints = Points((22, 4), (27, 5), (32, 5), (-32, 1.5f));
        Add<PlatformChooser>(Obj("Platform chooser", 0, 0), "platformPrefabs", new List<GameObject> { plank, longPlank },
            "spawnPoint", Obj("Chooser spawn", -20, 4).transform);
        Add<PlatformRotator>(Obj("Platform rotator", 0, 0), "platformPrefab", ramp, "spawnPoint", Obj("Rotator spawn", -26, 4).transform);

        // the enemies of levels 1 and 2, and idle spawning
        Spawner(1, new[] { basic, flying, exploding }, (60, 1), (75, 6), (90, 0.5f));
        Spawner(2, new[] { golem, platformEnemy }, (350, 1.5f), (385, 0.5f));
        Box(Obj("Decision point 1", 380, 0.5f), 0.5f, 1, true).AddComponent<DecisionPoint>();
        Box(Obj("Decision point 2", 392, 0.5f), 0.5f, 1, true).AddComponent<DecisionPoint>();
        var idle = Pool(Obj("Idle spawner", 0, 0), 2, flying).AddComponent<IdleSpawnController>();
        // Each door is a 1 by 3 trigger centred at y 1.5, so it rests on the ground top at y 0.
        // They stand near the right ends of the first two grounds (110 and 410), and only the
        // second sets nextLevel.
        Add<Door>(Box(Draw(Obj("Door to level 2", 105, 1.5f)), 1, 3, true), "destination", checkpoints[1]);
        Add<Door>(Box(Draw(Obj("Door to level 3", 405, 1.5f)), 1, 3, true), "destination", checkpoints[2], "nextLevel", 3);

        // level 3: the boss, its minions and its wave pool
        var minions = new[] { Basic(Obj("Minion 1", 690, 1)), Basic(Obj("Minion 2", 695, 1)) };
        var waves = Pool(Obj("Wave pool", 0, 0), 3, basic, exploding).GetComponent<ObjectPool>();
        var boss = Box(Obj("Summoner", 680, 3, "Untagged", Enemy), 2, 3, true);
        boss.AddComponent<AuraEffect>().enabled = false;
        var summoner = Add<SummonerBoss>(boss, "health", 20f, "damage", 5f);
        Animated(boss, 4, 4, 4, 4);
        // The boss's states form a loop: Waiting and Regenerating lead to Attacking, Attacking
        // leads to Summoning, and Summoning leads back to Attacking.
        var summoning = Add<SummoningState>(boss, "fakeTeleportObject", fakeTeleport, "enemy1", minions[0], "enemy2", minions[1],
            "teleportPoints", Points((650, 5), (670, 5), (700, 5)).ToList(), "enemyPool", waves, "spawnPoints", Points((660, 1), (700, 1)));
        Add<WaitingState>(boss, "nextState", summoner.GetComponent<AttackingState>());
        Add<AttackingState>(boss, "nextState", summoning);
        // Summoning is made before AttackingState is configured, so its link back to
        // AttackingState is set directly once both exist.
        summoning.nextState = summoner.GetComponent<AttackingState>();
        Add<RegeneratingState>(boss, "nextState", summoner.GetComponent<AttackingState>());
        summoner.initialState = boss.GetComponent<WaitingState>();

        // the screens
        var bar = Ui("Health bar", -8, 5);
        // The fill is a child of the bar at the same spot, so it moves with the bar. Program.Print
        // shows its fill amount once that drops below 1.
        var fill = Ui("Health", -8, 5);
        fill.transform.SetParent(bar.transform);
        Add<HealthBar>(bar, "playerHealth", player.GetComponent<PlayerCharacter>(), "totalHealth", bar.AddComponent<Image>(),
            "CurrentHealth", fill.AddComponent<Image>());
        var ui = new GameObject("UI").AddComponent<UIManager>();
        var pause = Ui("Pause screen", 0, 0);
        var gameOver = Ui("Game over screen", 0, 0);
        var win = Ui("Win screen", 0, 0);
        foreach (var screen in new[] { gameOver, win })
            Choices(screen.transform, ("Restart", ui.Restart), ("Main menu", ui.MainMenu), ("Quit", ui.Quit));
        Choices(pause.transform, ("Resume", () => ui.PauseGame(false)), ("Main menu", ui.MainMenu), ("Quit", ui.Quit));
        Host.Set(ui, "gameOverScreen", gameOver);
        Host.Set(ui, "pauseScreen", pause);
        Add<GameModel>(new GameObject("Game model"), "idleSpawner", idle, "startPosition", checkpoints[0],
            "deathScreen", gameOver, "pauseScreen", pause, "winScreen", win);
    }

    // enemies: a prefab or a scene object, given its parts as the prefab holds them
    static GameObject EnemyBody(GameObject go, float w, float h, RigidbodyType2D type)
    {
        go.layer = Enemy;
        Box(go, w, h, false);
        Body(go, type).constraints = RigidbodyConstraints2D.FreezeRotation;
        return go;
    }

    static GameObject Basic(GameObject go)
    {
        Animated(EnemyBody(go, 1, 2, RigidbodyType2D.Dynamic), 4, 4, 4);
        // In every enemy builder, dieAnimationIndex is the last index of the animations given to
        // Animated. Here it is 2 of three; the builders with two animations use 1.
        Add<ReactiveTarget>(go, "dieAnimationIndex", 2);
        go.AddComponent<BasicEnemy>();
        return go;
    }

    static GameObject Flying(GameObject go, GameObject bullet)
    {
        // Each flying enemy carries its own pool of 3 bullets, and its Kinematic body is not
        // pulled down by gravity.
        Pool(EnemyBody(go, 1, 1, RigidbodyType2D.Kinematic), 3, bullet);
        Animated(go, 4, 4);
        Add<ReactiveTarget>(go, "dieAnimationIndex", 1);
        go.AddComponent<FlyingEnemy>();
        return go;
    }

    static GameObject Exploding(GameObject go)
    {
        go.layer = Enemy;
        go.AddComponent<CircleCollider2D>();
        Body(go, RigidbodyType2D.Dynamic).constraints = RigidbodyConstraints2D.FreezeRotation;
        Animated(go, 4, 4);
        Add<ReactiveTarget>(go, "dieAnimationIndex", 1);
        go.AddComponent<ExplodingEnemy>();
        return go;
    }

    static GameObject Golem(GameObject go, GameObject bullet)
    {
        Animated(EnemyBody(go, 2, 3, RigidbodyType2D.Dynamic), 4, 4, 4);
        Add<ReactiveTarget>(go, "dieAnimationIndex", 2);
        Add<GolemEnemy>(go, "bulletPrefab", bullet, "health", 20f);
        return go;
    }

    static GameObject PlatformWalker(GameObject go)
    {
        Animated(EnemyBody(go, 1, 1, RigidbodyType2D.Dynamic), 4, 4);
        Add<ReactiveTarget>(go, "dieAnimationIndex", 1);
        go.AddComponent<PlatformEnemy>();
        return go;
    }

    static GameObject Projectile(GameObject go)
    {
        Box(Draw(go), 0.5f, 0.5f, true);
        Body(go, RigidbodyType2D.Kinematic);
        go.AddComponent<ObjectReturn>();
        Add<Bullet>(go, "speed", 8f);
        return go;
    }

    static void Spawner(int level, GameObject[] kinds, params (float, float)[] points)
    {
        var spawner = Pool(Obj("Level " + level + " spawner", 0, 0), kinds.Length, kinds).AddComponent<SpawnManager>();
        spawner.levelNumber = level;
        spawner.spawnPoints = Points(points);
    }

    static GameObject Pool(GameObject go, int size, params GameObject[] prefabs)
    {
        Add<ObjectPool>(go, "size", size, "prefabs", prefabs);
        return go;
    }

    static GameObject Platform(GameObject go, float width, RigidbodyType2D? type)
    {
        go.layer = Ground;
        // Only platforms given a body type are tagged Platform. A null type leaves the object
        // Untagged and without a Rigidbody2D.
        go.tag = type == null ? "Untagged" : "Platform";
        Box(Draw(go), width, 0.5f, false);
        if (type != null)
            Body(go, type.Value);
        return go;
    }

    // the menus: buttons one under another and an arrow that picks them
    static void Choices(Transform parent, params (string name, UnityAction action)[] choices)
    {
        var options = new RectTransform[choices.Length];
        for (int i = 0; i < choices.Length; i++)
        {
            // Buttons stack 1.5 apart starting from y 1, giving 1, -0.5 and -2 for three choices.
            // The arrow starts level with the first button, at x -3.
            var button = Ui(choices[i].name, 0, 1 - i * 1.5f);
            button.AddComponent<Button>().onClick.AddListener(choices[i].action);
            button.transform.SetParent(parent);
            options[i] = (RectTransform)button.transform;
        }
        var arrow = Ui("Arrow", -3, 1);
        arrow.transform.SetParent(parent);
        Add<Arrow>(arrow, "option", options);
    }

    static void Animated(GameObject go, params int[] frames)
    {
        // AnimatedSprite is added first so that any component named by its RequireComponent
        // attributes exists before rend is looked up. With no SpriteRenderer on the object, rend
        // gets null.
        var anim = Add<AnimatedSprite>(go);
        Host.Set(anim, "rend", go.GetComponent<SpriteRenderer>());
        // One AnimationFrames is made per count, each holding that many placeholder sprites: (4,
        // 4, 4) makes three animations of four frames each.
        anim.animations = frames.Select(n => new AnimationFrames { frames = Enumerable.Range(0, n).Select(i => new Sprite()).ToArray() }).ToArray();
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        // An existing component of type T is reused, so calling Add twice for one type sets fields
        // on the same component.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        // Fields come in pairs, name then value: Add<Bullet>(go, "speed", 8f) sets speed to 8.
        for (int i = 0; i < fields.Length; i += 2)
            Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static GameObject Obj(string name, float x, float y, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Ui(string name, float x, float y)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Draw(GameObject go)
    {
        // Program.Print shows a non-UI object only if it has an enabled SpriteRenderer. Objects
        // without Draw, such as checkpoints and points, stay out of the printout.
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        return go;
    }

    static GameObject Box(GameObject go, float w, float h, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return go;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        return body;
    }

    /// <summary>
    /// Each point becomes a new scene object named Point, and the transforms come back in the order
    /// given.
    /// </summary>
    static Transform[] Points(params (float x, float y)[] points) => points.Select(p => Obj("Point", p.x, p.y).transform).ToArray();
}
