/*
 * The two analytics sender kinds, Jdp and Sqs.
 */
namespace PirateKings.AnalyticsSenders
{
    public enum AnalyticsSenderType
    {
        Jdp,
        Sqs
    }
}
