// Another player (or the player himself) as the server shows him.
public class SimplePlayer
{
    public enum SimplePlayerType
    {
        Random,
        Friend,
        Revenge
    }

    public string Name { get; set; }
    public long FBID { get; set; }
    public string PirateAvatar { get; set; }
    public string SecretKey { get; set; }
    public SimplePlayerType PlayerType { get; set; }

    // Each answer brings its own copy of a player: copies with one secret key are one player, so
    // a friend met as a random target is found in the friends list.
    public override bool Equals(object obj)
    {
        SimplePlayer other = obj as SimplePlayer;
        return other != null && other.SecretKey == SecretKey;
    }

    public override int GetHashCode()
    {
        return SecretKey == null ? 0 : SecretKey.GetHashCode();
    }
}
