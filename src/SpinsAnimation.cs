// The won-spins effect over the wheel (WheelAnimationType.Spins).
public class SpinsAnimation : WheelAnimation
{
}
