/*
 * The areas a custom failure report can name: tournament service, tournament popup or tutorial
 * end.
 */
namespace PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs
{
    public enum CrashlyticsCustomExceptionType
    {
        TournamentService,
        TournamentPopup,
        TutorialEnd
    }
}
