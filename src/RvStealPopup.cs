/// <summary>
/// An AbstractActionPopup subclass that adds nothing of its own.
/// </summary>
public class RvStealPopup : AbstractActionPopup
{
}
