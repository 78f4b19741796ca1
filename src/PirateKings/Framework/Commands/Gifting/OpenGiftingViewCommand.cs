/*
 * StrangeIoC command that opens the gifting tab of the top wood bar, but only once gift data has
 * been loaded. If no response is cached yet, the command fails, asks for the data, and does not
 * open the view.
 */
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Game.Events;
using PirateKings.Managers.Gifting;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Gifting
{
    public class OpenGiftingViewCommand : Command
    {
        public OpenGiftingViewCommand(string openTrigger)
        {
            _openTrigger = openTrigger;
        }

        [Inject]
        public GiftDataManager GiftDataManager { get; set; }

        [Inject]
        public ITopWoodBar WoodBar { get; set; }

        public override void Execute()
        {
            GetGiftDataResponse giftDataResponse = GiftDataManager.GetGiftDataResponse;

            if (giftDataResponse == null)
            {
                // The command is failed before the data request is made. The view is not shown on
                // this call, so the caller has to run the command again once the data has arrived.
                Fail();
                GiftDataManager.GetGiftData();
                return;
            }

            WoodBar.Show(TopWoodBarContentType.Gifting, _openTrigger);
            Release();
        }

        private readonly string _openTrigger;
    }
}
