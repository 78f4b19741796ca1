// Something the touch input delivers touches to.
public interface ITouchable
{
    void OnTouch();
}
