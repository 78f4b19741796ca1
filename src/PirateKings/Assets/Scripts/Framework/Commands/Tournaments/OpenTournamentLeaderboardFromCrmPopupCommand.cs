/*
 * Opens the tournament popup, marked as triggered by a promo popup, once the tournaments service
 * is initialized. If the service is already initialized, the popup opens at once. Otherwise the
 * command stays retained and waits for the service's Initialized event.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.Tournaments
{
    public class OpenTournamentLeaderboardFromCrmPopupCommand : Command
    {
        [Inject]
        public ITournamentsService TournamentsService { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            Retain();
            if (TournamentsService.IsInitialized)
            {
                OnServiceInitialized();
            }
            else
            {
                // Removing before adding leaves the handler subscribed at most once.
                TournamentsService.Initialized -= OnServiceInitialized;
                TournamentsService.Initialized += OnServiceInitialized;
            }
        }

        private void OnServiceInitialized()
        {
            // Unsubscribe so that a later Initialized event does not show the popup again through
            // this command.
            TournamentsService.Initialized -= OnServiceInitialized;
            var popupData = new TournamentPopupData(TournamentPopupTrigger.PromoPopup);
            PopupManager.ShowPopup(PopupNamesType.Tournament, popupData);
            Release();
        }
    }
}
