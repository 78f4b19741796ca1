/*
 * Popup data that carries the trigger that opened a tournament popup, fixed at construction.
 */
namespace PirateKings.Framework.DataTypes.Tournaments
{
    public class TournamentPopupData : PopupData
    {
        public TournamentPopupData(TournamentPopupTrigger trigger)
        {
            Trigger = trigger;
        }

        public TournamentPopupTrigger Trigger { get; private set; }
    }
}
