/*
 * Popup type that adds nothing to AbstractActionPopup and inherits all its behaviour.
 */
namespace PirateKings.Assets.Scripts.GUI.Popups
{
    public class FriendRequestSentPopup : AbstractActionPopup
    {
    }
}
