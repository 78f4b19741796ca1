/*
 * Declares IIncentiveManager as an interface with no members.
 */
namespace PirateKings.Managers.IncentiveManager
{
    public interface IIncentiveManager
    {
    }
}
