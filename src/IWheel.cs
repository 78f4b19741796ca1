/// <summary>
/// Exposes the wheel's button and whether a shield was added.
/// </summary>
public interface IWheel
{
    bool AddedShield { get; }
    Button WheelButton { get; }
}
