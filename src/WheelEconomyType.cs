/// <summary>
/// Five economy kinds: cash, spins, attack, steal and shield.
/// </summary>
public enum WheelEconomyType
{
    Cash,
    Spins,
    Attack,
    Steal,
    Shield
}
