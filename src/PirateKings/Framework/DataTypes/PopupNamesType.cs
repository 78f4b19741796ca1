namespace PirateKings.Framework.DataTypes
{
    /// <summary>
    /// The popups the popup manager shows, one per popup view.
    /// </summary>
    public enum PopupNamesType
    {
        Tournament,
        TutorialEnd,
        TriggeredPromo,
        Upsale,
        SendShield,
        Statistics,
        WatchVideo
    }
}
