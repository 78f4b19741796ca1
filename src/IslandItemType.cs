/// <summary>
/// Kinds of island item an attack can hit: ships or animals.
/// </summary>
public enum IslandItemType
{
    Ships,
    Animals
}
