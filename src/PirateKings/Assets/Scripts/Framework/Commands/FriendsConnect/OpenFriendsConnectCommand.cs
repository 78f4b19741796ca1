/*
 * StrangeIoC command that opens the top wood bar on its Friends Connect content, passing along the
 * trigger string it was constructed with. It finishes synchronously.
 */
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.FriendsConnect
{
    public class OpenFriendsConnectCommand : Command
    {
        public OpenFriendsConnectCommand(string openTrigger)
        {
            _openTrigger = openTrigger;
        }

        [Inject]
        public ITopWoodBar WoodBar { get; set; }

        public override void Execute()
        {
            WoodBar.Show(TopWoodBarContentType.FriendsConnect, _openTrigger);
            // Release ends the command right after the bar is asked to show, so the command does
            // not wait for the bar to open.
            Release();
        }

        private readonly string _openTrigger;
    }
}
