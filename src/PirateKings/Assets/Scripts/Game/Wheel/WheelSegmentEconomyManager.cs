/*
 * Holds a single WheelEconomy reference: each set replaces the last one, and get returns null
 * until the first set.
 */
namespace PirateKings.Assets.Scripts.Game.Wheel
{
    // Keeps the wheel economy the server sent last.
    public class WheelSegmentEconomyManager
    {
        private WheelEconomy _latestWheelEconomy;

        public WheelEconomy GetLatestWheelEconomy()
        {
            return _latestWheelEconomy;
        }

        public void SetLatestWheelEconomy(WheelEconomy wheelEconomy)
        {
            _latestWheelEconomy = wheelEconomy;
        }
    }
}
