/*
 * Declares a fast-spin check on a spin count, an enabled flag and a minimum spin time in seconds.
 */
namespace PirateKings.Game.FastSpin
{
    public interface IFastSpinController
    {
        bool ShouldSpinFast(int spins);
        bool IsFeatureFlagEnabled { get; }
        float MinSpinTimeSecs { get; }
    }
}
