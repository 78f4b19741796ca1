/*
 * Interface with no members, implemented by FriendsConnectorEventBus.
 */
namespace PirateKings.Game.Events
{
    public interface IFriendsConnectorEventBus
    {
    }
}
