/// <summary>
/// Outcome of an attack: stopped by a shield, item damaged, or item destroyed.
/// </summary>
public enum AttackResult
{
    Shield,
    DamagedItem,
    DestroyedItem
}
