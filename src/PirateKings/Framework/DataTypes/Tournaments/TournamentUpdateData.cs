namespace PirateKings.Framework.DataTypes.Tournaments
{
    // Points an action earned in a tournament, sent in the player state of that action's answer.
    public class TournamentUpdateData
    {
        public string TournamentId { get; set; }
        public TournamentActionDetalied DetailedAction { get; set; }
        public int EarnedPoints { get; set; }
    }
}
