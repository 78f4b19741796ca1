/*
 * StrangeIoC command that asks CKMClient to send a fourth shield to the player with the given
 * Facebook id. It does not call Retain, so it finishes synchronously as soon as the request call
 * returns.
 */
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Gifting
{
    public class SendFourthShieldCommand : Command
    {
        public SendFourthShieldCommand(string receiverFacebookId)
        {
            _receiverFacebookId = receiverFacebookId;
        }

        public override void Execute()
        {
            CkMClient.SendFourthShield(_receiverFacebookId);
        }

        [Inject]
        public CKMClient CkMClient { get; set; }

        private readonly string _receiverFacebookId;
    }
}
