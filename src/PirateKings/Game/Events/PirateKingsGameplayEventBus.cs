/*
 * Implements the gameplay bus: each Report call raises the matching event with the same arguments
 * through the SafeInvoke extension. It holds no other state and queues or remembers nothing, so
 * only handlers subscribed when a report happens receive it. Reports and events pair one to one,
 * so a new event needs its own Report method here and in the interface.
 */
using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.Store;

namespace PirateKings.Game.Events
{
    public class PirateKingsGameplayEventBus : IPirateKingsGameplayEventBus
    {
        /// <summary>
        /// Field-like events: outside code can only add or remove handlers, and only the Report
        /// methods below raise them.
        /// </summary>
        public event Action<SpinType, int> SpecialSpin;
        public event Action ShieldAtMax;
        public event Action<bool> SendForthShieldFlowFinished;
        public event Action<string> AttackSequenceStarted;
        public event Action FinishIslandSequenceStarted;
        public event Action<int> WheelSwitchAnimationCompletelyEnd;
        public event Action TutorialGiftClaimed;
        public event Action<IList<BundleItem>, bool> SpecialOfferPurchased;
        public event Action<bool> InAppPurchaseComplete;
        public event Action<WheelEconomyType> PirateKingsButtonSpinModeChanged;
        public event Action PirateKingsButtonSpinModeReset;

        public void ReportSpecialSpin(SpinType spinType, int spinCost)
        {
            // Keeps the argument order: spin type first, then cost.
            SpecialSpin.SafeInvoke(spinType, spinCost);
        }

        public void ReportShieldAtMax()
        {
            ShieldAtMax.SafeInvoke();
        }

        public void ReportSendForthShieldFlowFinished(bool wasShieldSent)
        {
            // The flag tells subscribers whether a shield was sent.
            SendForthShieldFlowFinished.SafeInvoke(wasShieldSent);
        }

        public void ReportAttackSequenceStarted(string targetPirateAvatar)
        {
            AttackSequenceStarted.SafeInvoke(targetPirateAvatar);
        }

        public void ReportFinishIslandSequenceStarted()
        {
            FinishIslandSequenceStarted.SafeInvoke();
        }

        public void ReportWheelSwitchAnimationCompletelyEnd(int islandLevel)
        {
            // Passes the island level on unchanged.
            WheelSwitchAnimationCompletelyEnd.SafeInvoke(islandLevel);
        }

        public void ReportTutorialGiftClaimed()
        {
            TutorialGiftClaimed.SafeInvoke();
        }

        public void ReportSpecialOfferPurchased(IList<BundleItem> items, bool isOneTimeOffer)
        {
            // Passes the items and the one-time flag in the same order as the event's signature.
            SpecialOfferPurchased.SafeInvoke(items, isOneTimeOffer);
        }

        public void ReportInAppPurchaseComplete(bool flag)
        {
            InAppPurchaseComplete.SafeInvoke(flag);
        }

        public void ReportPirateKingsButtonSpinModeChanged(WheelEconomyType economyType)
        {
            // Passes the chosen economy type to subscribers.
            PirateKingsButtonSpinModeChanged.SafeInvoke(economyType);
        }

        public void ReportPirateKingsButtonSpinModeReset()
        {
            // Takes no arguments, unlike the mode-changed report.
            PirateKingsButtonSpinModeReset.SafeInvoke();
        }
    }
}
