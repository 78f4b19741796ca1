/*
 * An IIncentiveManager implementation with no members of its own.
 */
using PirateKings.Managers.IncentiveManager;

public class IncentiveManager : IIncentiveManager
{
}
