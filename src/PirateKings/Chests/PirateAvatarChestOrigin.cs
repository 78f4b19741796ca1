namespace PirateKings.Chests
{
    // Where an avatar chest came from.
    public enum PirateAvatarChestOrigin
    {
        Store,
        VideoBonus
    }
}
