/*
 * Declares a class with no members that implements IPirateKingsStrangeEventBus.
 */
namespace PirateKings.Game.Events
{
    public class PirateKingsesStrangeEventBus : IPirateKingsStrangeEventBus
    {
    }
}
