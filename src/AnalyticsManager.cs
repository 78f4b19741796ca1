/*
 * Turns each game event into an event name plus a dictionary of field values and hands both to
 * AnalyticsEndpoint.Analytics. Every Log method lists its fields as alternating name and value
 * arguments to Send, which pairs them up; other static classes also call Send directly with their
 * own events. Two pieces of static state span calls. Earnings summed by AddEarnings are reported
 * and zeroed by LogEndSession. The continuous-press flag is reported by the next LogSpin, which
 * then clears it.
 */
using System.Collections.Generic;
using AnalyticsStandIn;
using PirateKings.Assets.Scripts.Analytics;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Tournaments;
using Web_Service.ServerObjects.DataObjects;

/// <summary>
/// Sends each game event, with its fields, to the analytics endpoint.
/// </summary>
public static class AnalyticsManager
{
    /// <summary>
    /// Has no fields; Empty is one shared instance for callers with nothing extra to pass.
    /// </summary>
    public class ExtraData
    {
        public static readonly ExtraData Empty = new ExtraData();
    }

    /// <summary>
    /// Summed by AddEarnings over the session; only LogEndSession reads and resets it.
    /// </summary>
    private static int _sessionEarnings;

    // Set when a held spin button starts the spin; the next logged spin carries it, then it clears.
    public static bool IsAutoSpinContinuousPress { get; set; }

    public static void AddEarnings(int amount)
    {
        _sessionEarnings += amount;
    }

    public static void LogEndSession()
    {
        Send("end_session", "earnings", _sessionEarnings);
        // Reset only after the event is sent, so earnings added later count toward the next
        // session's report.
        _sessionEarnings = 0;
    }

    public static void LogStoreOpen(PremiumStoreAnalytics analytics)
    {
        Send("store_open", "button", analytics.ButtonUsedToOpenStore, "promo_popup_extra_data", analytics.PromoPopupExtraData,
            "special_offer_name", analytics.SpecialOfferName, "special_offer_remaining_time", analytics.RemainingTime);
    }

    public static void LogPopupOpened(MessagePopup.PopupType popupType, PopupTrigger trigger, int productId,
        string productName, string prizeJson, long userScore = -1, string rewardJson = null)
    {
        // Defaults pass through unchanged: a score of -1 and a null reward are sent as those very
        // values.
        Send("popup_opened", "popup", popupType, "trigger", trigger, "product_id", productId, "product_name", productName,
            "prize", prizeJson, "score", userScore, "reward", rewardJson);
    }

    public static void LogPopupClosed(MessagePopup.PopupType popupType, ExtraData extraData, PopupTrigger trigger,
        int productId, string productName, string prizeJson, long userScore = -1, string rewardJson = null)
    {
        Send("popup_closed", "popup", popupType, "trigger", trigger, "product_id", productId, "product_name", productName,
            "prize", prizeJson, "score", userScore, "reward", rewardJson);
    }

    public static void LogGiftClaimed(string giftId, List<GiftValuableAmountData> valuables, string fromPlayerId, bool isTournamentGift)
    {
        Send("gift_claimed", "gift_id", giftId, "valuables", valuables, "from", fromPlayerId, "tournament_gift", isTournamentGift);
    }

    public static void LogShareGame(ShareGameTrigger trigger)
    {
        Send("share_game", "trigger", trigger);
    }

    public static void LogSpin(int spinCost, int totalSpins, WheelSegmentEconomy economy)
    {
        Send("spin", "spin_cost", spinCost, "total_spins", totalSpins, "result", economy.EconomyType,
            "continuous_press", IsAutoSpinContinuousPress);
        IsAutoSpinContinuousPress = false;
    }

    public static void SpecialWheelSpin(SpinWheelResponse response)
    {
        // The total is read from the response's player state, so that state must be present.
        Send("special_wheel_spin", "slot", response.SlotId, "total_spins", response.PlayerState.TotalSpins);
    }

    public static void LogOutOfSpinsFlowStart(FunnelTrigger trigger)
    {
        Send("out_of_spins_flow_start", "trigger", trigger);
    }

    public static void LogSpecialWheelStart(SpinType spinType)
    {
        Send("special_wheel_start", "spin_type", spinType);
    }

    public static void LogSpecialWheelEnd(SpinType spinType, int spinCost)
    {
        Send("special_wheel_end", "spin_type", spinType, "spin_cost", spinCost);
    }

    public static void LogTournamentLb(string tournamentId, string leaderboardId, TournamentPopupTrigger trigger,
        bool isLocked, int rank, string tierName, int explanationClicks)
    {
        Send("tournament_leaderboard", "tournament_id", tournamentId, "leaderboard_id", leaderboardId, "trigger", trigger,
            "locked", isLocked, "rank", rank, "tier", tierName, "explanation_clicks", explanationClicks);
    }

    public static void LogAttackEnded(SimplePlayer target, AttackResult result, int islandLevel, IslandItemType item,
        int itemLevel, string itemName, bool forcedAfterDisconnection, string publicId, bool isDoneAsDamaged,
        int goldGained, int tournamentPoints)
    {
        // target is dereferenced for its name and type, so it must not be null.
        Send("attack_ended", "target", target.Name, "target_type", target.PlayerType, "result", result,
            "island_level", islandLevel, "item", item, "item_level", itemLevel, "item_name", itemName,
            "forced_after_disconnection", forcedAfterDisconnection, "public_id", publicId,
            "done_as_damaged", isDoneAsDamaged, "gold_gained", goldGained, "tournament_points", tournamentPoints);
    }

    // The fields come as name, value pairs.
    internal static void Send(string eventName, params object[] fields)
    {
        // Names sit at even indexes, each followed by its value. For Send("spin", "spin_cost", 10,
        // "total_spins", 57), the dictionary holds spin_cost=10 and total_spins=57. A repeated
        // name keeps its last value. An odd count throws when reading the missing value. A name
        // that is not a string fails the cast.
        var values = new Dictionary<string, object>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            values[(string)fields[i]] = fields[i + 1];
        }
        // An empty fields array still sends the event, with an empty dictionary.
        AnalyticsEndpoint.Analytics.Send(eventName, values);
    }
}
