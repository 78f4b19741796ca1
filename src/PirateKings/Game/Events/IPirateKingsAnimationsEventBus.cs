/*
 * Contract that pairs animation events with report methods: cannonball shot and end of the special
 * offer animation.
 */
using System;

namespace PirateKings.Game.Events
{
    public interface IPirateKingsAnimationsEventBus
    {
        event Action CannonballShot;
        event Action SpecialOfferAnimationSequenceEnd;

        void ReportCannonballShot();
        void ReportSpecialOfferChestAnimationEnd();
    }
}
