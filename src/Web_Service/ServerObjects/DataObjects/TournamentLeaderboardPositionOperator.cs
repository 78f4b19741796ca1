namespace Web_Service.ServerObjects.DataObjects
{
    /// <summary>
    /// Comparisons that match a rank against one bound, or against two bounds for Between.
    /// </summary>
    public enum TournamentLeaderboardPositionOperator
    {
        Between,
        Equal,
        GreaterThanOrEqual,
        LesserThanOrEqual
    }
}
