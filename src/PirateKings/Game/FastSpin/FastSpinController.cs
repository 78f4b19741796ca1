namespace PirateKings.Game.FastSpin
{
    // During auto-spin a balance of at least fast_spin_min_spins spins the wheel for a shorter time.
    public class FastSpinController : IFastSpinController
    {
        public bool IsFeatureFlagEnabled => Variables.fast_spin_enabled;
        public float MinSpinTimeSecs => Variables.fast_spin_min_spin_time_secs;

        private static ClientABVariables Variables => LoginResponseContainer.LoginResponse.Variables;

        public bool ShouldSpinFast(int spins)
        {
            return spins >= Variables.fast_spin_min_spins;
        }
    }
}
