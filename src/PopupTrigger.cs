/// <summary>
/// What opened a popup, for the popup analytics.
/// </summary>
public enum PopupTrigger
{
    None,
    OutOfSpins
}
