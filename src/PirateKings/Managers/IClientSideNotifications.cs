/*
 * Declares IClientSideNotifications as an interface with no members.
 */
namespace PirateKings.Managers
{
    public interface IClientSideNotifications
    {
    }
}
