/*
 * Checks game rules by driving a running game through the Play helpers: Hold feeds named inputs
 * for a count, Until waits on a condition within a limit, and the asserts read position, health,
 * enemy lists and object state. MenuRuleTests passes 0 to the base constructor and RuleTests uses
 * the default one. xUnit builds a new instance for each fact, so the tests share no instance
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules and branches the jobs rest on.
public class MenuRuleTests : Play
{
    /// <summary>
    /// The argument 0 matches the Host.scene value that the game-over test pairs with a
    /// MenuManager.
    /// </summary>
    public MenuRuleTests() : base(0) { }

    [Fact]
    public void Arrow_wraps_from_the_top_to_quit()
    {
        // From the first entry, one W press must land on quit, so the selection wraps from the top
        // to the bottom before Return confirms it.
        Hold(1, W);
        Hold(1, Return);
        Assert.True(Host.quit);
    }
}

public class RuleTests : Play
{
    [Fact]
    public void Letting_go_of_space_early_cuts_the_jump()
    {
        float top = 0;
        Hold(1, Space);
        // Keeps the highest y over 40 single steps after a one-step Space tap, so a short tap must
        // peak between 1.5 and 3.
        for (int i = 0; i < 40; i++)
        {
            Hold(1);
            top = System.Math.Max(top, At.y);
        }
        Assert.InRange(top, 1.5f, 3);
    }

    [Fact]
    public void Dash_waits_for_its_cooldown()
    {
        Hold(1, Dash);
        Hold(30);
        float x = At.x;
        // This dash falls inside the cooldown, so x must not change; after 40 more steps the next
        // dash must move the player by more than one unit.
        Hold(1, Dash);
        Hold(10);
        Assert.Equal(x, At.x);
        Hold(40);
        Hold(1, Dash);
        Hold(10);
        Assert.True(At.x > x + 1);
    }

    [Fact]
    public void Attack_reaches_only_the_side_the_player_faces()
    {
        Reach(2);
        var golem = All<GolemEnemy>().Single();
        // Closes in until the golem is under 2.5 units ahead, then hits while holding A, which
        // must leave health at 20.
        Until(() => golem.transform.position.x - At.x < 2.5f, 1500, D);
        Hold(1, A, Hit);
        Hold(20);
        Assert.Equal(20, golem.health);
        Hold(1, Hit);
        Assert.True(golem.health < 20);
    }

    [Fact]
    public void A_second_hit_while_invincible_is_ignored()
    {
        var hits = new List<int>();
        // Records the step of each health drop; e.g. drops at steps 10 and 55 would fail, since
        // each gap must be at least 50.
        for (int i = 0; i < 600; i++)
        {
            float health = Player.currentHealth;
            Hold(1);
            if (Player.currentHealth < health)
                hits.Add(i);
        }
        Assert.True(hits.Count >= 4);
        Assert.All(hits.Zip(hits.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 50));
    }

    [Fact]
    public void Fall_zone_switches_off_a_platform_that_falls_in()
    {
        // Picks the only falling platform left of x 0.
        var platform = All<FallingPlatform>().Single(p => p.transform.position.x < 0).gameObject;
        Until(() => platform.transform.position.y < 1.4f, 1000, A);
        Until(() => !platform.activeSelf, 200);
        Assert.Equal(50, Player.currentHealth);
    }

    [Fact]
    public void Golem_stopping_its_aura_lifts_its_effects()
    {
        Reach(2);
        var golem = All<GolemEnemy>().Single();
        // Waits until the aura lifts the golem's damage to 4, then dashes away until the aura is
        // disabled.
        Until(() => golem.damage == 4, 1000, D);
        Hold(1, A, Dash);
        Until(() => !golem.GetComponent<AuraEffect>().enabled, 100, A);
        Assert.Equal(2, golem.damage);
    }

    [Fact]
    public void Healing_never_goes_above_the_maximum()
    {
        WalkTo(6);
        Assert.Equal(50, Player.currentHealth);
        Assert.Empty(All<HealthPowerUp>());
    }

    [Fact]
    public void Door_refuses_level_two_while_an_enemy_lives()
    {
        // Only the flying enemy is left alive, so pushing right must keep x under 200 and must not
        // load the golem.
        Kill<BasicEnemy>();
        Kill<ExplodingEnemy>();
        Until(() => At.x > 104, 1500, D);
        Hold(10, D);
        Assert.True(At.x < 200);
        Assert.Empty(All<GolemEnemy>());
        Kill<FlyingEnemy>();
        WalkTo(100);
        Until(() => At.x > 300, 200, D);
        Assert.Single(All<GolemEnemy>());
    }

    [Fact]
    public void Idle_spawning_is_quicker_on_level_two()
    {
        Reach(2);
        // The first two flyers appear between 140 and 155 steps after reaching level two.
        Hold(140);
        Assert.Empty(All<FlyingEnemy>());
        Hold(15);
        Assert.Equal(2, All<FlyingEnemy>().Length);
    }

    [Fact]
    public void A_dead_idle_enemy_goes_back_to_its_pool_and_comes_again()
    {
        Hold(255);
        var first = All<FlyingEnemy>().Where(e => e.transform.position.x < 30).ToList();
        // Counts flyers including inactive ones, so a pooled enemy is still counted.
        int made = Object.FindObjectsByType<FlyingEnemy>(FindObjectsInactive.Include, FindObjectsSortMode.None).Length;
        first[0].GetComponent<ReactiveTarget>().ReactToHit(10);
        Hold(40);
        Assert.False(first[0].gameObject.activeSelf);
        Until(() => first[0].gameObject.activeSelf, 300);
        Assert.Equal(made + 1, Object.FindObjectsByType<FlyingEnemy>(FindObjectsInactive.Include, FindObjectsSortMode.None).Length);
    }

    [Fact]
    public void Chooser_wraps_forward_to_the_first_kind()
    {
        // Two Next presses, one step apart, must cycle back to Plank at (-20, 4).
        Hold(1, Next);
        Hold(1);
        Hold(1, Next);
        Assert.Equal(new Vector3(-20, 4), Named("Plank(Clone)").transform.position);
        Assert.DoesNotContain(All<Transform>(), t => t.gameObject.name == "Long plank(Clone)");
    }

    [Fact]
    public void Summoning_brings_minions_the_aura_and_a_wave_beside_the_boss()
    {
        Reach(2);
        Reach(3);
        var boss = All<SummonerBoss>().Single();
        // Waits for the boss state to become SummoningState, then gives the summon 40 steps to
        // take effect.
        Until(() => State(boss) is SummoningState, 1100);
        Hold(40);
        Assert.Equal(650, Named("Fake teleport(Clone)").transform.position.x);
        Assert.True(Named("Fake teleport(Clone)").activeSelf);
        Assert.True(Named("Minion 1").activeSelf && Named("Minion 2").activeSelf);
        Assert.True(boss.GetComponent<AuraEffect>().enabled);
        Assert.Equal(2.5f, Player.GetComponent<PlayerController>().speed);
        Hold(150);
        Assert.True(All<EnemyIA>().Count(e => e.gameObject.name.EndsWith("(Clone)") && e.transform.position.x > 600) >= 2);
    }

    [Fact]
    public void Game_over_screen_leads_back_to_the_main_menu()
    {
        Die();
        // After death, S and then Return choose the menu entry, and one more step lets the change
        // take effect.
        Hold(1, S);
        Hold(1, Return);
        Hold(1);
        Assert.Equal(0, Host.scene);
        Assert.NotNull(Object.FindAnyObjectByType<MenuManager>());
    }
}
