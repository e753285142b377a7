/*
 * Boss that drives its behaviour through four BossState components, meant to run one at a time:
 * ResetState breaks all of them and enters the chosen one. On enable it starts from initialState.
 * Update forces the regenerating state once when health first reaches half of maxHealth and once
 * more at a third.
 */
using UnityEngine;

[RequireComponent(typeof(WaitingState))]
[RequireComponent(typeof(AttackingState))]
[RequireComponent(typeof(SummoningState))]
[RequireComponent(typeof(RegeneratingState))]
[RequireComponent(typeof(AnimatedSprite))]
[RequireComponent(typeof(ReactiveTarget))]
public class SummonerBoss : EnemyIA
{
    public WaitingState waiting;
    public AttackingState attacking;
    public SummoningState summoning;
    public RegeneratingState regenerating;
    public BossState initialState;

    private SpriteRenderer spriteRenderer;
    private bool phase1, phase2;
    private void Awake()
    {
        waiting = GetComponent<WaitingState>();
        attacking = GetComponent<AttackingState>();
        summoning = GetComponent<SummoningState>();
        regenerating = GetComponent<RegeneratingState>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        PreserveParameters();
    }

    private void OnEnable()
    {
        phase1 = false;
        phase2 = false;
        ResetState(initialState);
    }
    void Update()
    {
        if (!isAlive) return;
        // For example, with maxHealth 90, regeneration starts at 45 or below and again at 29.7 or
        // below; the phase flags keep each step from repeating.
        if (health <= maxHealth * 0.5f && !phase1)
        {
            phase1 = true;
            ResetState(regenerating);
        }
        if (health <= maxHealth * 0.33f && !phase2)
        {
            phase2 = true;
            ResetState(regenerating);
        }
    }

    public void ResetState(BossState state) // Detiene todos los estados y activa el estado recibido
    {
        waiting.Break();
        attacking.Break();
        summoning.Break();
        regenerating.Break();
        if (initialState != null)
        {
            state.Enter();
        }
    }
    public SpriteRenderer GetSpriteRenderer()
    {
        return spriteRenderer;
    }

    private void OnDisable()
    {
        // Breaking every state here cancels its pending Exit invoke and its coroutines.
        waiting.Break();
        attacking.Break();
        summoning.Break();
        regenerating.Break();
    }
}
