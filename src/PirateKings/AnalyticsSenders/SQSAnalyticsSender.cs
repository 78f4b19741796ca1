/*
 * An analytics sender, likewise with no members of its own.
 */
namespace PirateKings.AnalyticsSenders
{
    public class SQSAnalyticsSender : IAnalyticsSender
    {
    }
}
