/*
 * An analytics sender with no members of its own.
 */
namespace PirateKings.AnalyticsSenders
{
    public class JdpAnalyticsSender : IAnalyticsSender
    {
    }
}
