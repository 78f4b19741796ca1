/// <summary>
/// Describes one attack news entry: attack or revenge, its result and the item hit.
/// </summary>
public class AttackNewsData
{
    public AttackType Type { get; set; }
    public AttackResult Result { get; set; }
    public IslandItemType AttackedItem { get; set; }
}
