/// <summary>
/// Kinds of spin. Regular is another name for Normal and shares its value 0, so Tutorial is 1.
/// </summary>
public enum SpinType
{
    Normal,
    Regular = Normal,
    Tutorial,
    Attack,
    Steal,
    Shield
}
