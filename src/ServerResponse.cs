// What every answer of the game server carries besides its own data.
public class ServerResponse
{
    public bool IsConnectionFailure { get; set; }
    public bool IsValid { get; set; }
    public ErrorCodeType ErrorCode { get; set; }
    public Player PlayerState { get; set; }
    public IslandData PlayerIsland { get; set; }
}
