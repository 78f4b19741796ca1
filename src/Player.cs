using PirateKings.Framework.DataTypes.Tournaments;

// The player's state as the server last sent it.
public class Player
{
    public int Spins { get; set; }
    public int TotalSpins { get; set; }
    public long Cash { get; set; }
    public int Shields { get; set; }
    public SimplePlayer CashKing { get; set; }
    public int CashKingCash { get; set; }
    public TournamentUpdateData[] TournamentsData { get; set; }
}
