/*
 * A server spin result: slot id, bonus flag, random attack target and island, and revenge list.
 */
using System.Collections.Generic;

public class SpinWheelResponse : ServerResponse
{
    public int SlotId { get; set; }
    public bool DidReceiveFBBonus { get; set; }
    public SimplePlayer RandomAttackTarget { get; set; }
    public IslandData RandomAttackIsland { get; set; }
    public List<SimplePlayer> RevengeList { get; set; }
}
