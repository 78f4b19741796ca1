/// <summary>
/// Whether an attack was a plain attack or a revenge attack.
/// </summary>
public enum AttackType
{
    Attack,
    Revenge
}
