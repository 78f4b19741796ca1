namespace PirateKings.Input
{
    // Which input a lock lets through.
    public enum InputMode
    {
        None,
        All,
        GuiOnly,
        UGuiOnly,
        GameWorldOnly
    }
}
