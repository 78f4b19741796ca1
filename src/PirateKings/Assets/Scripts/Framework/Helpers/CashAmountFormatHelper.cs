/*
 * Formats whole amounts for display in a short K or M form, using the invariant culture so the
 * output is the same on every device locale.
 */
using System;
using System.Globalization;

namespace PirateKings.Assets.Scripts.Framework.Helpers
{
    public static class CashAmountFormatHelper
    {
        // Short form with one decimal at most, cut down: 999 -> "999", 1500 -> "1.5K", 2340000 -> "2.3M".
        public static string GetStringForAmountKM(int amount)
        {
            // Negative amounts also land here and print in full, e.g. -5000 -> "-5000".
            if (amount < 1000)
            {
                return amount.ToString(CultureInfo.InvariantCulture);
            }
            var isMillions = amount >= 1000000;
            // Floor cuts rather than rounds: 999999 gives 9999 tenths and "999.9K", never "1000K".
            var tenths = Math.Floor(amount / (isMillions ? 100000.0 : 100.0));
            // "0.#" drops a zero tenth: 2000 -> 20 tenths -> "2K".
            return (tenths / 10).ToString("0.#", CultureInfo.InvariantCulture) + (isMillions ? "M" : "K");
        }
    }
}
