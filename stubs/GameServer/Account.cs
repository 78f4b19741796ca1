// Stand-in for the game's server: one player's record (the player's own, or another player's).
namespace GameServerStandIn
{
    public class Account
    {
        public string Name;
        public long FBID;
        public string Avatar;
        public string SecretKey;
        public long Cash;
        public int Shields;
        public IslandData Island;
        public bool IsFriend;
    }
}
