/*
 * Implements the member-less IFriendsConnectorEventBus and carries no events.
 */
namespace PirateKings.Game.Events
{
    public class FriendsConnectorEventBus : IFriendsConnectorEventBus
    {
    }
}
