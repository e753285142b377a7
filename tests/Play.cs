using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// the engine is static, as Unity's is: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game played as a player plays it: the example's scenes, keys held for frames.
public abstract class Play
{
    protected const KeyCode A = KeyCode.A, D = KeyCode.D, S = KeyCode.S, W = KeyCode.W, Space = KeyCode.Space,
        Return = KeyCode.Return, Escape = KeyCode.Escape, Hit = KeyCode.Mouse0, Dash = KeyCode.Mouse1, Q = KeyCode.Q, E = KeyCode.E,
        Next = KeyCode.Alpha1, Previous = KeyCode.Alpha2, Place = KeyCode.Alpha3;

    protected Play(int scene = 1)
    {
        // The engine is reset before the scenes are registered, so no objects or scene from the
        // last test carry over.
        Host.Reset();
        Scenes.Register();
        Host.Load(scene);
        // One frame runs before any test step, so a test starts from a scene that has already
        // ticked once.
        Host.Frame();
    }

    protected static void Hold(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
            Host.Frame(keys);
    }

    // holds the keys until it happens, for at most so many frames
    protected static void Until(Func<bool> done, int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames && !done(); i++)
            Host.Frame(keys);
        // This is checked after the loop, so running out of frames fails the test instead of
        // letting it go on.
        Assert.True(done());
    }

    /// <summary>
    /// Inactive objects are included, so pooled or switched-off objects are found too. `First`
    /// throws when no object has the name.
    /// </summary>
    protected static GameObject Named(string name) => Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None)
        .Select(t => t.gameObject).First(go => go.name == name);

    protected static T[] All<T>() where T : Object => Object.FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);

    protected static PlayerCharacter Player => Named("Player").GetComponent<PlayerCharacter>();
    protected static Vector3 At => Player.transform.position;

    /// <summary>
    /// The direction is picked once, from where the player stands when called. It passes within 0.2
    /// units of x.
    /// </summary>
    protected static void WalkTo(float x) => Until(() => Math.Abs(At.x - x) < 0.2f, 5000, At.x < x ? D : A);

    // every living enemy takes the hit that kills it, as the player's attack hands it, and dies
    protected static void Kill<T>() where T : EnemyIA
    {
        foreach (var enemy in All<T>())
            enemy.GetComponent<ReactiveTarget>().ReactToHit(enemy.health);
        // The deaths get 40 frames to play out.
        Hold(40);
    }

    // walks off the left edge of level 1 into its fall zone
    protected static void Fall()
    {
        float health = Player.currentHealth;
        // This stops on the first frame the health drops below its value before the walk.
        Until(() => Player.currentHealth < health, 1000, A);
        Hold(1);
    }

    protected static void Die()
    {
        for (int i = 0; i < 10; i++)
            Fall();
        Hold(30);
    }

    protected static BossState State(SummonerBoss boss) => Program.State(boss);

    // clears the level and walks through its door
    protected static void Reach(int level)
    {
        Kill<EnemyIA>();
        // The door of level n stands at x = 300(n - 1): level 2 at 300, level 3 at 600.
        Until(() => At.x > level * 300 - 300, 5000, D);
        Hold(5);
    }
}
