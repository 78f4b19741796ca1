/// <summary>
/// A player's totals as settable properties: counts are int and sums are long, while attacks and
/// defends are each grouped in an ActionStatistics.
/// </summary>
public class Statistics
{
    public long GlobalCashSum { get; set; }
    public ActionStatistics Attacks { get; set; }
    public ActionStatistics Defends { get; set; }
    public int FriendsAttackedAmount { get; set; }
    public long DamageCausedSum { get; set; }
    public int TimesStolen { get; set; }
    public int FoundCashKing { get; set; }
    public long CashStolenSum { get; set; }
    public int TimesStolenFrom { get; set; }
    public long CashStolenFromSum { get; set; }
    public int TotalSlotSpins { get; set; }
    public long CashFromSlotSum { get; set; }
    public int TimesChestUnlocked { get; set; }
    public long CashFromChestSum { get; set; }
}
