/*
 * An empty interface shared by the two analytics senders.
 */
namespace PirateKings.AnalyticsSenders
{
    public interface IAnalyticsSender
    {
    }
}
