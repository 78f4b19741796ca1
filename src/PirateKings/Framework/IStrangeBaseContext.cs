namespace PirateKings.Framework
{
    /// <summary>
    /// Marks the game's StrangeIoC contexts.
    /// </summary>
    public interface IStrangeBaseContext
    {
    }
}
