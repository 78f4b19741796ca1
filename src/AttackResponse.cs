/// <summary>
/// Server answer to an attack: its result, gold gained, a public id and the victim's updated
/// island.
/// </summary>
public class AttackResponse : ServerResponse
{
    public AttackResult Result { get; set; }
    public int GoldGained { get; set; }
    public string PublicID { get; set; }
    public IslandData UpdatedVictimIsland { get; set; }
}
