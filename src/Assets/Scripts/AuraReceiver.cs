/// <summary>
/// what an aura acts on: AuraEffect calls it on whatever enters and leaves it
/// </summary>
public interface AuraReceiver
{
    void ReceiveEffect(float multiplier);
    void RemoveEffects();
}
