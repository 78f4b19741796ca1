/// <summary>
/// Pairs a spin type with its spin cost for one special wheel.
/// </summary>
public class SpecialWheels {
    public SpinType SpinType;
    public int SpinCost;
}
