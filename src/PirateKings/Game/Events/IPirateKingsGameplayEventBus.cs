/*
 * Contract for a gameplay event bus: each event has one Report method taking the same arguments,
 * which raises that event for its subscribers. Senders and listeners share only this interface, so
 * neither needs a reference to the other.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;

namespace PirateKings.Game.Events
{
    public interface IPirateKingsGameplayEventBus
    {
        /// <summary>
        /// Carries the spin type, then its cost.
        /// </summary>
        event Action<SpinType, int> SpecialSpin;
        event Action ShieldAtMax;
        event Action<bool> SendForthShieldFlowFinished;
        event Action<string> AttackSequenceStarted;
        event Action FinishIslandSequenceStarted;
        /// <summary>
        /// Carries the island level.
        /// </summary>
        event Action<int> WheelSwitchAnimationCompletelyEnd;
        event Action TutorialGiftClaimed;
        /// <summary>
        /// Carries the items bought and whether the offer was one-time.
        /// </summary>
        event Action<IList<BundleItem>, bool> SpecialOfferPurchased;
        event Action<bool> InAppPurchaseComplete;
        /// <summary>
        /// Carries the new wheel economy type.
        /// </summary>
        event Action<WheelEconomyType> PirateKingsButtonSpinModeChanged;
        event Action PirateKingsButtonSpinModeReset;

        void ReportSpecialSpin(SpinType spinType, int spinCost);
        void ReportShieldAtMax();
        void ReportSendForthShieldFlowFinished(bool wasShieldSent);
        void ReportAttackSequenceStarted(string targetPirateAvatar);
        void ReportFinishIslandSequenceStarted();
        void ReportWheelSwitchAnimationCompletelyEnd(int islandLevel);
        void ReportTutorialGiftClaimed();
        void ReportSpecialOfferPurchased(IList<BundleItem> items, bool isOneTimeOffer);
        void ReportInAppPurchaseComplete(bool flag);
        void ReportPirateKingsButtonSpinModeChanged(WheelEconomyType economyType);
        void ReportPirateKingsButtonSpinModeReset();
    }
}
