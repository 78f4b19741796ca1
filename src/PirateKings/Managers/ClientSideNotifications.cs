/*
 * A class with no members that implements IClientSideNotifications.
 */
namespace PirateKings.Managers
{
    public class ClientSideNotifications : IClientSideNotifications
    {
    }
}
