// Indexes WheelAnimationManager's animations, in this order.
public enum WheelAnimationType
{
    Spins
}
