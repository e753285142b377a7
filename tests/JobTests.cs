using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of shared/jobs.md, in its order.
public class MenuTests : Play
{
    public MenuTests() : base(0) { }

    [Fact]
    public void Menu_shows_the_controls_and_starts_the_game()
    {
        Assert.False(Cursor.visible);
        Hold(1, S);
        Hold(1, Return);
        Assert.True(Named("Controls panel").activeSelf);
        Hold(1, Escape);
        Assert.False(Named("Controls panel").activeSelf);
        Hold(1, W);
        Hold(1, Return);
        Hold(1);
        Assert.Equal(1, Host.scene);
        Assert.Equal(50, Player.currentHealth);
    }
}

public class JobTests : Play
{
    [Fact]
    public void Run_moves_the_player_flips_the_sprite_and_the_camera_follows()
    {
        Hold(50, D);
        Assert.InRange(At.x, 4.8f, 5.2f);
        var camera = Object.FindAnyObjectByType<CameraFollow>().transform.position.x;
        Assert.InRange(camera, 3.5f, At.x);
        Hold(10, A);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(Player.GetComponent<Animator>().GetBool("isRunning"));
        Assert.InRange(At.x, 3.8f, 4.2f);
        Hold(5);
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void Jump_rises_holding_space_and_jumps_again_in_the_air()
    {
        float top = 0, rise = 0;
        for (int i = 0; i < 30; i++)
        {
            Hold(1, Space);
            top = System.Math.Max(top, At.y);
            if (i == 4)
                rise = At.y;
        }
        Assert.InRange(top, 5.5f, 6.2f);
        Hold(1);
        float before = At.y;
        Hold(8, Space);
        Assert.True(At.y > before + 0.5f);
        Hold(100);
        Hold(5, Space);
        Assert.Equal(rise, At.y, 2);
    }

    [Fact]
    public void Dash_darts_forward_with_its_trail_then_cools_down()
    {
        Hold(1, Dash);
        Assert.True(Player.GetComponent<TrailRenderer>().emitting);
        Hold(25);
        Assert.False(Player.GetComponent<TrailRenderer>().emitting);
        Assert.InRange(At.x, 4.5f, 5.5f);
        Assert.Equal(1, At.y, 2);
    }

    [Fact]
    public void Attack_hits_the_enemy_in_reach_and_the_combo_hits_again()
    {
        Reach(2);
        var golem = All<GolemEnemy>().Single();
        Until(() => golem.transform.position.x - At.x < 2.5f, 1500, D);
        Hold(1, Hit);
        Hold(1);
        Hold(1, Hit);
        float damage = Player.GetComponent<PlayerAttack>().attackDamage;
        Assert.Equal(20 - damage, golem.health);
        Hold(35);
        Assert.Equal(20 - 2 * damage, golem.health);
    }

    [Fact]
    public void Enemy_dies_plays_its_death_and_disappears_reset()
    {
        var enemy = All<BasicEnemy>().Single();
        Until(() => enemy.transform.position.x - At.x < 2.5f, 1500, D);
        Hold(1, Hit);
        Assert.True(enemy.health <= 0);
        Assert.Equal(2, enemy.GetComponent<AnimatedSprite>().currentIndex);
        Hold(35);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(10, enemy.health);
    }

    [Fact]
    public void Basic_enemy_chases_the_player_and_hits()
    {
        var enemy = All<BasicEnemy>().Single();
        Until(() => enemy.transform.position.x - At.x < 15, 1500, D);
        Until(() => Player.currentHealth < 50, 200);
        Assert.Equal(48, Player.currentHealth);
        Assert.InRange(enemy.transform.position.x - At.x, 0, 5);
    }

    [Fact]
    public void Flying_enemy_keeps_its_distance_and_fires_a_fan_of_three()
    {
        Kill<BasicEnemy>();
        Kill<ExplodingEnemy>();
        var enemy = All<FlyingEnemy>().Single();
        Until(() => Vector3.Distance(enemy.transform.position, At) < 15, 1500, D);
        Until(() => All<Bullet>().Length == 3, 100);
        Hold(150);
        Assert.InRange(Vector3.Distance(enemy.transform.position, At), 6, 8);
        Assert.InRange(enemy.transform.position.y, 2, 8);
    }

    [Fact]
    public void Bullets_hurt_the_player_and_vanish()
    {
        Hold(260);
        Assert.Equal(2, All<FlyingEnemy>().Count(e => e.transform.position.x < 30));
        Until(() => Player.currentHealth < 50, 200);
        Assert.Equal(49, Player.currentHealth);
        Hold(80);
        Assert.InRange(All<Bullet>().Length, 0, 6);
        Assert.All(All<Bullet>(), bullet => Assert.True(Vector3.Distance(bullet.transform.position, At) < 15));
    }

    [Fact]
    public void Exploding_enemy_chases_and_blows_up_on_the_player()
    {
        Kill<BasicEnemy>();
        Kill<FlyingEnemy>();
        var enemy = All<ExplodingEnemy>().Single();
        Until(() => Player.currentHealth < 50, 2000, D);
        Assert.Equal(48, Player.currentHealth);
        Hold(35);
        Assert.False(enemy.gameObject.activeSelf);
    }

    [Fact]
    public void Golem_aura_slows_the_player_and_strengthens_enemies_until_it_dies()
    {
        Reach(2);
        var golem = All<GolemEnemy>().Single();
        Until(() => golem.GetComponent<AuraEffect>().enabled, 1000, D);
        Until(() => Player.GetComponent<PlayerController>().speed == 2.5f, 200);
        Assert.Equal(4, golem.damage);
        Kill<GolemEnemy>();
        Assert.Equal(5, Player.GetComponent<PlayerController>().speed);
    }

    [Fact]
    public void Platform_enemy_turns_at_decision_points_and_hurts_on_contact()
    {
        Reach(2);
        Kill<GolemEnemy>();
        var enemy = All<PlatformEnemy>().Single();
        float right = 0;
        for (int i = 0; i < 140; i++)
        {
            Hold(1, A);
            right = System.Math.Max(right, enemy.transform.position.x);
        }
        Assert.InRange(right, 391, 393);
        Assert.True(enemy.transform.position.x < right - 1);
        Until(() => Player.currentHealth < 50, 3000, D);
        Assert.Equal(48, Player.currentHealth);
    }

    [Fact]
    public void Death_shows_game_over_clears_power_ups_and_resets_platforms()
    {
        Fall();
        Assert.Equal(45, Player.currentHealth);
        for (int i = 0; i < 8; i++)
            Fall();
        var platform = Named("Balancing platform").GetComponent<Rigidbody2D>();
        WalkTo(-7);
        Hold(33, A, Space);
        Hold(60);
        Assert.True(platform.rotation < -30);
        Fall();
        Assert.False(Player.GetComponent<PlayerController>().enabled);
        Hold(30);
        Assert.False(Player.gameObject.activeSelf);
        Assert.True(Named("Game over screen").activeSelf);
        Assert.Empty(All<HealthPowerUp>());
        Assert.Equal(0, platform.rotation);
        Assert.Equal(new Vector3(-5, 0.5f), Named("Block").transform.position);
    }

    [Fact]
    public void Health_bar_follows_the_health()
    {
        Assert.Equal(0.5f, Named("Health").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Fall();
        Assert.Equal(0.45f, Named("Health").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
    }

    [Fact]
    public void Power_ups_heal_raise_the_attack_and_vanish()
    {
        Fall();
        Fall();
        WalkTo(9);
        Assert.Equal(50, Player.currentHealth);
        Assert.Equal(10, Player.GetComponent<PlayerAttack>().attackDamage);
        Assert.Empty(All<HealthPowerUp>());
        Assert.Empty(All<AttackPowerUp>());
    }

    [Fact]
    public void Doors_lead_to_level_two_once_it_is_clear_then_to_the_boss()
    {
        Reach(2);
        Assert.InRange(At.x, 309, 311);
        Assert.Single(All<GolemEnemy>());
        Assert.Single(All<PlatformEnemy>());
        Assert.Empty(All<SummonerBoss>());
        Reach(3);
        Assert.Single(All<SummonerBoss>());
        Assert.False(Named("Idle spawner").activeSelf);
        Assert.Empty(All<GolemEnemy>());
    }

    [Fact]
    public void Fall_zone_hurts_and_puts_the_player_back_at_the_checkpoint()
    {
        Fall();
        Assert.Equal(45, Player.currentHealth);
        Assert.InRange(At.x, -0.2f, 0);
        Assert.Equal(1, At.y, 2);
    }

    [Fact]
    public void Standing_still_brings_enemies_beside_the_player()
    {
        Hold(240);
        Assert.DoesNotContain(All<FlyingEnemy>(), e => e.transform.position.x < 30);
        Hold(15);
        var idle = All<FlyingEnemy>().Where(e => e.transform.position.x < 30).ToList();
        Assert.Equal(2, idle.Count);
        Assert.All(idle, e => Assert.InRange(Mathf.Abs(e.transform.position.x - At.x), 5, 8));
        Hold(250);
        var second = All<FlyingEnemy>().Where(e => e.transform.position.x < 30).Except(idle).ToList();
        Assert.Equal(2, second.Count);
        Assert.All(second, e => Assert.InRange(Mathf.Abs(e.transform.position.x - At.x), 5, 8));
    }

    [Fact]
    public void Moving_platform_carries_the_player_standing_on_it()
    {
        var platform = Named("Moving platform").transform;
        WalkTo(11);
        Until(() => platform.position.x > 17.9f, 400);
        Until(() => platform.position.x < 17.4f, 100);
        Hold(30, D, Space);
        Hold(10, D);
        Assert.Equal(platform, Player.transform.parent);
        float player = At.x, under = platform.position.x;
        Hold(50);
        Assert.NotEqual(player, At.x);
        Assert.Equal(At.x - player, platform.position.x - under, 2);
    }

    [Fact]
    public void Vertical_platforms_bob_a_quarter_apart_and_falling_ones_drop_once_stood_on()
    {
        var vertical = All<VerticalPlatforms>().Select(p => p.transform).ToList();
        for (int i = 0; i < 20; i++)
        {
            Hold(3);
            float a = vertical[0].position.y - 5, b = vertical[1].position.y - 5;
            Assert.Equal(4, a * a + b * b, 1);
        }
        var falling = All<FallingPlatform>().First(p => p.transform.position.x == 22).transform;
        WalkTo(19);
        Hold(20, D, Space);
        Assert.Equal(4, falling.position.y);
        Hold(60);
        Assert.True(falling.position.y < 1);
    }

    [Fact]
    public void Balancing_platform_tilts_towards_the_player_but_no_further_than_its_limit()
    {
        var platform = Named("Balancing platform").GetComponent<Rigidbody2D>();
        WalkTo(-7);
        Hold(30, A, Space);
        Hold(3, A);
        Hold(60);
        Assert.True(At.x > -12);
        Assert.InRange(platform.rotation, -36, -30);
    }

    [Fact]
    public void Platform_chooser_cycles_the_kinds_and_places_one_cleared_at_level_start()
    {
        Assert.True(Named("Plank(Clone)").GetComponent<SpriteRenderer>().color.a < 1);
        Hold(1, Next);
        Hold(1);
        Assert.Equal(new Vector3(-20, 4), Named("Long plank(Clone)").transform.position);
        Hold(1, Previous);
        Hold(1);
        Hold(1, Previous);
        Hold(1, Place);
        var placed = Named("Long plank(Clone)");
        Assert.Equal(1, placed.GetComponent<SpriteRenderer>().color.a);
        Assert.True(placed.GetComponent<BoxCollider2D>().enabled);
        Fall();
        Assert.False(placed);
        Assert.True(Named("Plank(Clone)").GetComponent<SpriteRenderer>().color.a < 1);
    }

    [Fact]
    public void Platform_rotator_turns_the_preview_and_places_it_cleared_at_level_start()
    {
        var preview = Named("Ramp(Clone)");
        Assert.Equal(90, preview.transform.rotation.eulerAngles.z, 1);
        Hold(50, Q);
        Hold(25, E);
        Assert.Equal(135, preview.transform.rotation.eulerAngles.z, 1);
        Hold(1, Return);
        Assert.Equal(1, preview.GetComponent<SpriteRenderer>().color.a);
        Assert.True(preview.GetComponent<BoxCollider2D>().enabled);
        Fall();
        Assert.False(preview);
        Assert.Equal(90, Named("Ramp(Clone)").transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void Boss_waits_attacks_regenerates_twice_and_its_death_wins_the_game()
    {
        Reach(2);
        Reach(3);
        var boss = All<SummonerBoss>().Single();
        float x = boss.transform.position.x;
        Hold(10);
        Assert.IsType<WaitingState>(State(boss));
        Assert.Equal(x - boss.speed * 0.2f, boss.transform.position.x, 1);
        Until(() => State(boss) is AttackingState, 600);
        x = boss.transform.position.x;
        Hold(10);
        Assert.Equal(x - boss.speed * 0.2f, boss.transform.position.x, 1);
        Until(() => Player.currentHealth < 50, 600, D);
        Assert.Equal(45, Player.currentHealth);
        Hold(35);
        Assert.Equal(19, boss.health);
        int regenerations = 0;
        for (int i = 0; i < 2000 && boss.gameObject.activeSelf; i++)
        {
            bool regenerating = State(boss) is RegeneratingState;
            Hold(1, boss.transform.position.x - At.x > 1.5f ? D : i % 15 == 0 && !regenerating ? Hit : KeyCode.None);
            if (!regenerating && State(boss) is RegeneratingState)
                regenerations++;
        }
        Assert.Equal(2, regenerations);
        Assert.Equal(9, Named("Minion 1").GetComponent<BasicEnemy>().speed);
        Hold(1);
        Assert.True(Named("Win screen").activeSelf);
    }

    [Fact]
    public void Escape_pauses_and_resumes_the_game()
    {
        Hold(1, Escape);
        Assert.True(Named("Pause screen").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Hold(20, D);
        Assert.Equal(0, At.x);
        Hold(1, Escape);
        Assert.False(Named("Pause screen").activeSelf);
        Hold(20, D);
        Assert.True(At.x > 1.5f);
        Hold(1, Escape);
        Hold(1, S);
        Hold(1, Return);
        Hold(1);
        Hold(1, Return);
        Hold(1);
        Hold(20, D);
        Assert.Equal(1, Host.scene);
        Assert.True(At.x > 1.5f);
    }

    [Fact]
    public void Game_over_screen_restarts_a_new_game_at_full_health()
    {
        Die();
        Assert.True(Named("Game over screen").activeSelf);
        Hold(1, Return);
        Hold(1);
        Assert.False(Named("Game over screen").activeSelf);
        Assert.Equal(50, Player.currentHealth);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Single(All<HealthPowerUp>());
        Assert.Single(All<BasicEnemy>());
    }
}
