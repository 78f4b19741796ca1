/*
 * Three static calls, each forwarding its arguments as one named event through
 * AnalyticsManager.Send; nothing is stored or summed here, so every call is reported on its own.
 */
namespace Assets.Scripts.Managers
{
    // Reports achievement progress to analytics, where the achievements are counted.
    public static class AchievementManager
    {
        public static void OnAttackRandom(bool targetHasSameIsland)
        {
            AnalyticsManager.Send("achievement_attack_random", "same_island", targetHasSameIsland);
        }

        public static void OnCashGain(int amount)
        {
            AnalyticsManager.Send("achievement_cash_gain", "amount", amount);
        }

        /// <summary>
        /// The three flags travel as separate fields of a single event.
        /// </summary>
        public static void OnAttack(bool hit, bool victimIslandEmpty, bool kingAttack)
        {
            AnalyticsManager.Send("achievement_attack", "hit", hit, "victim_island_empty", victimIslandEmpty,
                "king_attack", kingAttack);
        }
    }
}
