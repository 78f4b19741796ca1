// The wheel's slots, in order.
public class WheelEconomy
{
    public WheelSegmentEconomy[] Slots { get; set; }

    public WheelSegmentEconomy GetEconomyForSlot(int slotId)
    {
        return Slots[slotId];
    }
}
