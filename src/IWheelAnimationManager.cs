/// <summary>
/// Exposes the shield animation and whether a wheel animation is playing.
/// </summary>
public interface IWheelAnimationManager
{
    ShieldAnimation Shield { get; }
    bool IsPlaying();
}
