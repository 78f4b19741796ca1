// What one slot of the wheel gives and what its segment shows.
public class WheelSegmentEconomy
{
    public WheelEconomyType EconomyType { get; set; }
    public string IconId { get; set; }
    public int Amount { get; set; }
    public string Text { get; set; }
}
