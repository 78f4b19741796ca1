/*
 * An interface with no members, so implementers must provide nothing.
 */
namespace PirateKings.Game.Events
{
    public interface IPirateKingsStrangeEventBus
    {
    }
}
