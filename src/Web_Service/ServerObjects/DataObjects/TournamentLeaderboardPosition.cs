/*
 * One leaderboard row: player id, name, a long score, and the Facebook id and avatar as strings.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentLeaderboardPosition
    {
        public string PlayerId { get; set; }
        public string PlayerName { get; set; }
        public long Score { get; set; }
        public string FBID { get; set; }
        public string Avatar { get; set; }
    }
}
