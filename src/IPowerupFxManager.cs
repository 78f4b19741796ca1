/// <summary>
/// Plays the effect for received bonus cash, given the cash multiplier.
/// </summary>
public interface IPowerupFxManager
{
    void PlayBonusCashReceived(int multiplier);
}
