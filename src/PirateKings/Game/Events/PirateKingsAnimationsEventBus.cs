using System;
using JellyTools.Extensions;

namespace PirateKings.Game.Events
{
    public class PirateKingsAnimationsEventBus : IPirateKingsAnimationsEventBus
    {
        public event Action CannonballShot;
        public event Action SpecialOfferAnimationSequenceEnd;

        public void ReportCannonballShot()
        {
            CannonballShot.SafeInvoke();
        }

        // The chest animation is the last step of the special offer sequence, so its end ends the
        // sequence.
        public void ReportSpecialOfferChestAnimationEnd()
        {
            SpecialOfferAnimationSequenceEnd.SafeInvoke();
        }
    }
}
